/*
 * A WPF control that stands for one printed page. It keeps its item, the paginator and a
 * PrintHelper, and when WPF renders it, it hands the drawing context and item to the helper to
 * draw.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Shared.Print {
    public class PageElement : UserControl {
        private PrintHelper m_PrintHelper;
        private object m_PrintItem;
        private TicketPaginator m_Paginator;

        public PageElement(object item, TicketPaginator paginator, PrintHelper helper) {
            m_PrintItem = item;
            m_Paginator = paginator;
            m_PrintHelper = helper;
        }

        protected override void OnRender(DrawingContext dc) {
            var geo = new RectangleGeometry(new Rect(0, 0, m_Paginator.PageSize.Width, m_Paginator.PageSize.Height));
            m_PrintHelper.Draw(dc, m_PrintItem);
        }

        /// <summary>
        /// This counts text elements, so surrogate pairs and combining sequences are never split;
        /// with maxLength 3, a five-element string returns its first three elements.
        /// </summary>
        private string SubstringInTextElement(string target, int maxLength) {
            var stringInfo = new System.Globalization.StringInfo(target);
            if (stringInfo.LengthInTextElements < maxLength) {
                return target;
            } else {
                return stringInfo.SubstringByTextElements(0, maxLength);
            }
        }
    }
}
