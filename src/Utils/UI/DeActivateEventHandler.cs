namespace RalviNor.Hawkeye.Utils.UI
{
    /// <summary>
    /// 鼠标左键点击事件的处理方法
    /// </summary>
    delegate void DeActivateEventHandler();
}
