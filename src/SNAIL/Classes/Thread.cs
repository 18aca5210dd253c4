/*
 * Groups mail messages into one conversation and sorts them in place by Outlook's conversation
 * index. It then takes the start time and topic from the first message after sorting. Both values
 * are fixed at construction; replacing MessageObjects later does not update them.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace SNAIL.Classes
{
    public class Thread
    {
        private List<MailMessage> _MessageObjects;
        private string _ThreadTopic;
        private DateTime _ThreadStartDateTime;

        public List<MailMessage> MessageObjects
        {
            get { return _MessageObjects; }
            set { _MessageObjects = value; }
        }

        public string ThreadTopic
        {
            get { return _ThreadTopic; }
        }

        public DateTime ThreadStartDateTime
        {
            get { return _ThreadStartDateTime; }
        }

        public override string ToString()
        {
            return this._ThreadStartDateTime.ToString() + "-----TOPIC-----" + this._ThreadTopic;
        }

        public Thread( List<MailMessage> MessageObjects)
        {
            _MessageObjects = MessageObjects;

            // Sorts the caller's own list; each MessageObject must be a mail item or the cast
            // throws.
            _MessageObjects.Sort(delegate(MailMessage m1, MailMessage m2) { return ((_MailItem)m1.MessageObject).ConversationIndex.CompareTo(((_MailItem)m2.MessageObject).ConversationIndex); });

            // An empty list throws ArgumentOutOfRangeException here.
            _ThreadStartDateTime = ((_MailItem)_MessageObjects[0].MessageObject).ReceivedTime;
            _ThreadTopic = ((_MailItem)_MessageObjects[0].MessageObject).ConversationTopic;
        }

    }
}
