// Stand-in for Outlook's interop assembly (Microsoft.Office.Interop.Outlook), which no package
// registry serves. Outlook itself is not rebuilt: these are plain in-memory items that a caller
// fills in, with only the members that the add-in's code calls. On Windows with Outlook installed,
// the real interop assembly takes the place of this project.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _MailItem
    {
        string ConversationIndex { get; }
        DateTime ReceivedTime { get; }
        string ConversationTopic { get; }
    }

    public class MailItem : _MailItem
    {
        public string SenderName { get; set; }
        public string SenderEmailType { get; set; }
        public string SenderEmailAddress { get; set; }
        public string ConversationIndex { get; set; }
        public DateTime ReceivedTime { get; set; }
        public string ConversationTopic { get; set; }
    }

    public class ContactItem
    {
        public string EntryID { get; set; }
        public string FullName { get; set; }
        public string Email1AddressType { get; set; }
        public string Email1Address { get; set; }
        public bool HasPicture { get; set; }
        public List<Attachment> Attachments { get; } = new List<Attachment>();
    }

    public class Attachment
    {
        private readonly byte[] _Content;

        public Attachment(string displayName, byte[] content)
        {
            DisplayName = displayName;
            _Content = content;
        }

        public string DisplayName { get; }

        public void SaveAsFile(string path)
        {
            System.IO.File.WriteAllBytes(path, _Content);
        }
    }

    public class Recipient
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
