/*
 * Exposes the current time as a bindable Now property on one shared instance. It raises
 * PropertyChanged for Now every 15 seconds so that bound views re-read DateTime.Now. The timer
 * starts in the private constructor and runs for as long as that shared instance lives.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 时间日期助手类。
    /// </summary>
    public class DateTimeHelper : INotifyPropertyChanged
    {

        /// <summary>
        /// 属性更改事件。
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;


       

        /// <summary>
        /// 属性更改事件。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Explicit accessors keep the handlers in the [NonSerialized] field, so they are left
            // out of serialization.
            add
            {
                this._propertyChanged += value;
            }

            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// 属性更改时触发事件。
        /// </summary>
        /// <param name="propertyName">属性名。</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Handlers run on the calling thread, which for timer ticks is a thread-pool thread,
            // so UI handlers have to marshal to their own thread.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 当前时间。
        /// </summary>
        public static readonly DateTimeHelper Current = new DateTimeHelper();

        private readonly System.Timers.Timer _timer;

        /// <summary>
        /// 初始化时间日期助手类。
        /// </summary> 
        private DateTimeHelper()
        {
            // There are 15000 ms between ticks, so bound views can show a time up to 15 seconds
            // old.
            _timer = new System.Timers.Timer(15000);
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
            _timer.Start();
        }

        /// <summary>
        /// 析构DateTimeHelper。
        /// </summary>
        ~DateTimeHelper()
        {
            try
            {
                // Errors are swallowed because an exception escaping a finalizer would end the
                // process.
                this._timer.Dispose();
            }
            catch {  }
        }

        /// <summary>
        /// 当前时间。
        /// </summary>
        public DateTime Now
        {
            get { return DateTime.Now; }
        }

        /// <summary>
        /// 时间更新定时器。
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            OnPropertyChanged("Now");
        }
    }
}
