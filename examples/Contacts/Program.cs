/*
 * Builds a small inbox, recipient list and Outlook contact in memory. It merges every sender,
 * recipient and contact into one Contact list through the local Known helper, then prints each
 * entry and the Thread built from the wrapped mails. Because equal contacts collapse into the
 * first one stored, the order of the loops decides which instance later steps update.
 */
using Microsoft.Office.Interop.Outlook;
using SNAIL.Classes;
using System;
using System.Collections.Generic;

namespace Contacts
{
    // Does Outlook's part with the stand-in's items, then prints what Contact and Thread compute.
    internal static class Program
    {
        private static void Main()
        {
            MailItem[] inbox =
            {
                new MailItem { SenderName = "Anna Berg", SenderEmailType = "SMTP", SenderEmailAddress = "anna@example.org", ConversationTopic = "Lunch", ConversationIndex = "01C8A1B2C30000000010", ReceivedTime = new DateTime(2026, 1, 5, 10, 0, 0) },
                new MailItem { SenderName = "Ben Ott", SenderEmailType = "EX", SenderEmailAddress = "/O=ORG/CN=BEN", ConversationTopic = "Lunch", ConversationIndex = "01C8A1B2C3", ReceivedTime = new DateTime(2026, 1, 5, 9, 0, 0) },
                new MailItem { SenderName = "Anna Berg", SenderEmailType = "SMTP", SenderEmailAddress = "anna@example.org", ConversationTopic = "Lunch", ConversationIndex = "01C8A1B2C300000000100000000020", ReceivedTime = new DateTime(2026, 1, 5, 11, 0, 0) },
            };
            Recipient[] sentTo =
            {
                new Recipient { Name = "Anna Berg", Address = "anna@example.org" },
                new Recipient { Name = "Cleo Demir", Address = "cleo@example.org" },
            };
            ContactItem outlookContact = new ContactItem { EntryID = "0000A1", FullName = "Cleo Demir", Email1AddressType = "SMTP", Email1Address = "cleo@example.org", HasPicture = true };
            outlookContact.Attachments.Add(new Attachment("ContactPicture.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));

            List<Contact> contacts = new List<Contact>();
            // The same person reached as a sender, a recipient or an Outlook contact is one entry.
            Contact Known(Contact contact)
            {
                // IndexOf compares with Contact.Equals. When an equal entry already exists, that
                // entry is returned and the freshly built one is discarded, so counters keep
                // accumulating on the stored instance.
                int index = contacts.IndexOf(contact);
                if (index >= 0)
                    return contacts[index];
                contacts.Add(contact);
                return contact;
            }

            List<MailMessage> messages = new List<MailMessage>();
            foreach (MailItem mail in inbox)
            {
                // An SMTP sender is keyed by address and the EX sender by name. The two SMTP mails
                // therefore count 2 received on one entry, and the EX mail counts 1 on another.
                Known(new Contact(mail)).ReceivedFromCount++;
                messages.Add(new MailMessage(mail));
            }
            foreach (Recipient recipient in sentTo)
            {
                // The first recipient shares an address with an SMTP sender and lands on that
                // entry. The second recipient creates a new entry with SentToCount 1.
                Known(new Contact(recipient)).SentToCount++;
            }
            // This runs after the recipient loop, so the SMTP contact matches the entry the second
            // recipient created, and the link and picture are set on that stored instance.
            Contact cleo = Known(new Contact(outlookContact));
            cleo.OutlookContact = outlookContact.EntryID;
            cleo.ContactImagePath = Contact.GetContactPicturePath(outlookContact);

            foreach (Contact contact in contacts)
            {
                Console.WriteLine("{0} <{1}>: {2}; {3}; rating {4:0.####}; picture '{5}'", contact, contact.ContactString,
                    contact.ContactInformation, contact.ExtendedInformation, contact.RatingsScore, contact.ContactImagePath);
            }
            // Thread sorts by ConversationIndex, so the printed start comes from the
            // earliest-indexed mail, not the first one in the array.
            Console.WriteLine(new Thread(messages));
        }
    }
}
