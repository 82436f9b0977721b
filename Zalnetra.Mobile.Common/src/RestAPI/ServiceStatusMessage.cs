/*
 * Carries the outcome of a service call as a status code, response text and raw content. A generic
 * subclass adds a typed entity, and a separate subclass holds a boolean result.
 */
using System;


namespace Zalnetra.Mobile.Common.RestAPI
{
    public class ServiceStatusMessage : BaseMessage
    {
        public ServiceStatusMessage()
        {
        }

        public string ResponseMessage
        {
            get;
            set;
        }

        public string StatusCode
        {
            get;
            set;
        }

        public string Content
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Puts the status code on the first line and the message on the second, so a code of
            // "200" with a null message gives "200" followed by a newline.
            return StatusCode + Environment.NewLine + ResponseMessage;
        }
    }

    public class ServiceStatusMessage<TEntity> : ServiceStatusMessage where TEntity : class
    {

        public ServiceStatusMessage()
        {
            
        }

        public TEntity Entity
        {
            get;
            set;
        }

        public bool HasEntity
        {
            get
            {
                return Entity != null;
            }
        }
    }

    public class ServiceStatusOperationSuccessMessage : ServiceStatusMessage
    {
        public ServiceStatusOperationSuccessMessage()
        {
        }

        public bool Entity
        {
            get;
            set;
        }
    }
}
