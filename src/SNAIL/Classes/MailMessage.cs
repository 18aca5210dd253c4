namespace SNAIL.Classes
{
    public class MailMessage
    {
        private object _MessageObject;

        /// <summary>
        /// The Outlook item (e.g. a MailItem) that this message wraps
        /// </summary>
        public object MessageObject
        {
            get { return _MessageObject; }
        }

        public MailMessage(object MessageObject)
        {
            _MessageObject = MessageObject;
        }
    }
}
