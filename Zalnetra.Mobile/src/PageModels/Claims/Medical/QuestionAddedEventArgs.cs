/*
 * Event data that carries the index of a question that has just been added.
 */
using System;
using Zalnetra.Mobile.Tools;

namespace Zalnetra.Mobile.PageModels.Claims.Medical
{
    public class QuestionAddedEventArgs : EventArgs
    {
        public int QuestionIndex { get; set; }

        public QuestionAddedEventArgs(int index)
        {
            this.QuestionIndex = index;
        }
    }
}
