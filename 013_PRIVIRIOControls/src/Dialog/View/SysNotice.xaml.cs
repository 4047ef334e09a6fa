/*
 * Shows a notice window that loads HTML built from NContent into an embedded browser and closes
 * itself after a countdown. On Loaded, a one-second DispatcherTimer lowers Counter each tick, and
 * StopTimer closes the window when Counter reaches zero. The close button stops the timer instead
 * and shrinks the window height to zero, and the window closes when that animation completes.
 * Window_Loaded sets strHtml, and the browser-created handler loads it into the document.
 */
using COM.Layout;
using PRIVIRIO.MobileTrading.Controller;
using TORREBEX.Communication;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace PRIVIRIO.Controls.Dialog.View
{
	/// <summary>
	/// SysNotice.xaml 的交互逻辑
	/// </summary>
	public partial class SysNotice : TORREBEX.WPF.Controls.HsWindow
	{
		private DispatcherTimer _timer;
		public bool IsShowBtnOk = false;
        private string _nTitle;
        private string _nContent;
        /// <summary>
        /// Counts the seconds left. Set it before Loaded to change the 15-second default.
        /// </summary>
        private int _counter;

        string strHtml;
        bool isLoad;

        public SysNotice()
		{
			InitializeComponent();
            wbContent.AfterBrowserCreated += new EventHandler(wbContent_AfterBrowserCreated);
            wbContent.AddressChanged += new DependencyPropertyChangedEventHandler(wbContent_AddressChanged);
        }

        public int Counter
        {
            get { return _counter; }
            set { _counter = value; }
        }

        public string NTitle
        {
            get { return _nTitle; }
            set { _nTitle = value; }
        }

        public string NContent
        {
            get { return _nContent; }
            set { _nContent = value; }
        }

        #region WebBroswer
        void wbContent_AfterBrowserCreated(object sender, EventArgs e)
        {
            wbContent.SetDocContent(strHtml);
        }

        void wbContent_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            isLoad = true;
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// A value of 0, the unset default, means 15 ticks, about 15 seconds.
			if(this.Counter == 0)
			{
				this.Counter = 15;
			}
            this._timer = new DispatcherTimer();
            this._timer.Interval = TimeSpan.FromSeconds(1);
            this._timer.Tick += new EventHandler(this.OnTimer_Tick);
            this._timer.Start();
            strHtml = PrivirioHtmlBuilder.CreateNoticeHtml(this.NContent);
            wbContent.HsLoadHtml(strHtml);
        }

		public void StopTimer()
		{
			// Removing a new delegate instance works because delegates compare equal by target and
			// method.
			this._timer.Tick -= new EventHandler(this.OnTimer_Tick);
			this._timer.Stop();
			this.Close();
		}

		private void OnTimer_Tick(object sender, EventArgs e)
		{

			// For example, a Counter of 15 reaches 0 on the fifteenth tick, and the window then
			// closes.
			int num = this.Counter - 1;
			this.Counter = num;
			if (num == 0)
			{
				this.StopTimer();
			}
		}

		private void Ani_Completed(object sender, EventArgs e)
		{
            this._timer.Tick -= new EventHandler(this.OnTimer_Tick);
			this._timer.Stop();
			this.Close();
		}

		private void HsIconButton_Click(object sender, RoutedEventArgs e)
		{
            if (sender == null)
            {
                return;
            }
            this.TimeoutText.Visibility = Visibility.Hidden;
			this._timer.Tick -= new EventHandler(this.OnTimer_Tick);
			this._timer.Stop();
			// Animates Height from its current value to 0 over 500 ms with quartic easing.
			DoubleAnimation doubleAnimation = new DoubleAnimation();
			doubleAnimation.From = new double?(base.Height);
			doubleAnimation.To = 0.0;
			doubleAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(500.0));
			QuarticEase easingFunction = new QuarticEase();
			doubleAnimation.EasingFunction = easingFunction;
			Storyboard storyboard = new Storyboard();
			// Stop releases the animated value after completion, but Ani_Completed closes the
			// window at that point.
			storyboard.FillBehavior = FillBehavior.Stop;
			Storyboard.SetTarget(doubleAnimation, this);
			Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(Window.HeightProperty));
			storyboard.Children.Add(doubleAnimation);
			// The window stays open during the animation and closes only in Ani_Completed.
			storyboard.Completed += new EventHandler(this.Ani_Completed);
			storyboard.Begin(this);
		}
	}
}
