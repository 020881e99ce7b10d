/*
 * Watches a window's messages and raises DeActivate on each left mouse button press, then passes
 * every message on.
 */
using System.Windows.Forms;

namespace RalviNor.Hawkeye.Utils.UI
{
    /// <summary>
    /// 消息处理类
    /// </summary>
    class MessageTool : NativeWindow
    {
        /// <summary>
        /// 513 is 0x0201, the Win32 left-button-down message code.
        /// </summary>
        const int WM_LBUTTONDOWN = 513;

        /// <summary>
        /// 鼠标左键点击后触发事件
        /// </summary>
        public event DeActivateEventHandler DeActivate;

        /// <summary>
        /// 重写方法
        /// </summary>
        /// <param name="m">消息</param>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN && DeActivate != null)
            {
                DeActivate();
            }
            // Forwarding after the event keeps the click's default handling intact.
            base.WndProc(ref m);
        }
    }
}
