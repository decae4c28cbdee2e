/* SelriTor 驾校管理系统 - 页面公用脚本 (ES5) */

// 列表中的选择框：id 以 chkIsSelect 结尾（含 Predictable 模式的 _0 后缀），或 name 以 $chkIsSelect 结尾
function GetSelectBoxes() {
    var inputs = document.getElementsByTagName('input'), boxes = [];
    for (var i = 0; i < inputs.length; i++) {
        var el = inputs[i];
        if (el.type == 'checkbox' && (/chkIsSelect(_\d+)?$/.test(el.id || '') || /\$chkIsSelect$/.test(el.name || ''))) {
            boxes.push(el);
        }
    }
    return boxes;
}

// 全选/全不选；chk 可以是复选框本身，也可以是 asp:CheckBox 外层的 span
function SelectAll(chk) {
    if (chk && chk.type != 'checkbox' && chk.getElementsByTagName) {
        chk = chk.getElementsByTagName('input')[0];
    }
    if (!chk) return;
    var boxes = GetSelectBoxes();
    for (var i = 0; i < boxes.length; i++) {
        boxes[i].checked = chk.checked;
    }
}

// 批量操作前检查：至少选择一条记录，并确认
function CheckDeleteHandle(btn) {
    var boxes = GetSelectBoxes();
    for (var i = 0; i < boxes.length; i++) {
        if (boxes[i].checked) {
            return confirm('确认要执行此批量操作吗？');
        }
    }
    alert('请至少选择一条记录！');
    return false;
}

// 选择照片后在 <img id="imgPhoto"> 中预览
function PhotoChange(fileInput) {
    var img = document.getElementById('imgPhoto');
    if (!img || !fileInput || !fileInput.files || !fileInput.files[0] || !window.FileReader) return;
    var file = fileInput.files[0];
    if (file.type && !/^image\//.test(file.type)) return;
    var reader = new FileReader();
    reader.onload = function (e) {
        img.src = e.target.result;
        img.style.display = '';
    };
    reader.readAsDataURL(file);
}
