/*
 * Abstract base for REST response messages that carry a success flag and any exception raised.
 * HasException reports whether an exception was recorded.
 */
using System;
namespace Zalnetra.Mobile.Common.RestAPI
{
    public abstract class BaseMessage
    {
        protected BaseMessage()
        {

        }

        protected BaseMessage(bool didSucceed, Exception exception)
        {
            DidSucceed = didSucceed;
            RaisedException = exception;
        }
        public bool DidSucceed { get; set; }
        public Exception RaisedException { get; set; }

        public bool HasException
        {
            get { return RaisedException != null; }
        }
    }
}
