// Stand-in for My97DatePicker's WdatePicker(), which no package registry serves.
// Called from a text box's onclick; turns that box into the browser's own date input,
// which posts the date as yyyy-MM-dd, the form the pages parse.
function WdatePicker() {
    var e = window.event;
    var box = e && (e.target || e.srcElement);
    if (!box || box.tagName != 'INPUT') return;
    if (box.type != 'date') {
        var v = box.value.match(/^(\d{4})[-\/](\d{1,2})[-\/](\d{1,2})/);
        box.value = v ? v[1] + '-' + ('0' + v[2]).slice(-2) + '-' + ('0' + v[3]).slice(-2) : '';
        box.type = 'date';
    }
    if (box.showPicker) { try { box.showPicker(); } catch (ex) { } }
}
