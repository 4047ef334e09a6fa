/*
 * Carries an UpdateNoticeState value in event data; the constructor sets it, and its private
 * setter keeps it fixed afterwards.
 */
using System;

namespace PRIVIRIO.Controls.Dialog.View
{
	public class UpdateNoticeStateChangedEventArgs : EventArgs
	{
        public UpdateNoticeState UpdateNoticeState
        {
            get;
            private set;
        }
		public UpdateNoticeStateChangedEventArgs(UpdateNoticeState state)
	    {
            UpdateNoticeState = state;
		}

	}
}
