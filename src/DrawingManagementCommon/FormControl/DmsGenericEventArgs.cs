/*
 * Event arguments that carry one arbitrary value, set once in the constructor and read through
 * Data.
 */
using System;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 汎用のイベント引数（通知する値を Data に持つ）
    /// </summary>
    public class DmsGenericEventArgs : EventArgs
    {
        public object Data { get; }

        public DmsGenericEventArgs(object data)
        {
            this.Data = data;
        }
    }
}
