// Stand-in for Wuqi.Webdiyer.AspNetPager (assembly AspNetPager), which no package registry serves.
// Written from this project's pages: only the members they call. A paging web control that renders
// CustomInfoText and first / previous / numbered / next / last links posting back to raise PageChanged.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public delegate void PageChangedEventHandler(object src, PageChangedEventArgs e);

    public class PageChangedEventArgs : EventArgs
    {
        private readonly int _newPageIndex;
        public PageChangedEventArgs(int newPageIndex) { _newPageIndex = newPageIndex; }
        public int NewPageIndex { get { return _newPageIndex; } }
    }

    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event PageChangedEventHandler PageChanged;

        private int GetInt(string key, int defaultValue)
        {
            object o = ViewState[key];
            return o == null ? defaultValue : (int)o;
        }

        /// <summary>1-based index of the page shown, kept across postbacks.</summary>
        public int CurrentPageIndex
        {
            get { return GetInt("CurrentPageIndex", 1); }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public int PageSize
        {
            get { return GetInt("PageSize", 10); }
            set { ViewState["PageSize"] = value; }
        }

        public int RecordCount
        {
            get { return GetInt("RecordCount", 0); }
            set { ViewState["RecordCount"] = value; }
        }

        public int PageCount
        {
            get { return PageSize <= 0 ? 0 : (RecordCount + PageSize - 1) / PageSize; }
        }

        public string CustomInfoText
        {
            get { object o = ViewState["CustomInfoText"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["CustomInfoText"] = value; }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(CustomInfoText);
            writer.Write("&nbsp;&nbsp;");
            int current = CurrentPageIndex;
            int count = PageCount;
            RenderLink(writer, "首页", 1, current > 1);
            RenderLink(writer, "上一页", current - 1, current > 1);
            int first = Math.Max(1, current - 5);
            int last = Math.Min(count, first + 9);
            for (int i = first; i <= last; i++)
            {
                RenderLink(writer, i.ToString(), i, i != current);
            }
            RenderLink(writer, "下一页", current + 1, current < count);
            RenderLink(writer, "尾页", count, current < count);
        }

        private void RenderLink(HtmlTextWriter writer, string text, int pageIndex, bool enabled)
        {
            if (enabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, pageIndex.ToString(), true));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
            }
            else
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
            }
            writer.Write(text);
            writer.RenderEndTag();
            writer.Write(" ");
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            int newPageIndex;
            if (int.TryParse(eventArgument, out newPageIndex) && PageChanged != null)
            {
                PageChanged(this, new PageChangedEventArgs(newPageIndex));
            }
        }
    }
}
