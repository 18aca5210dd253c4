/*
 * Exercises Contact built from a mail sender, an Outlook contact, a recipient and a plain string,
 * then its equality, display strings, rating, picture export and binary serialization. The tests
 * build Outlook items in memory and read back computed properties, which pins down which value
 * becomes ContactString in each case. The picture tests write real files under the temp folder and
 * remove them in finally blocks.
 */
using Microsoft.Office.Interop.Outlook;
using SNAIL.Classes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Tests
{
    public class ContactTests
    {
        /// <summary>
        /// Shows that equality also compares the runtime type: a subclass with the same key is not
        /// equal.
        /// </summary>
        private class DerivedContact : Contact
        {
            public DerivedContact(string ContactString) : base(ContactString) { }
        }

        /// <summary>
        /// Sets only the sender fields; the conversation fields stay null, and these tests never
        /// read them.
        /// </summary>
        private static MailItem Mail(string name, string type, string address)
        {
            return new MailItem { SenderName = name, SenderEmailType = type, SenderEmailAddress = address };
        }

        [Fact]
        public void MailSenderIsKeyedByAddressWhenSmtpElseByName()
        {
            Contact smtp = new Contact(Mail("Anna Berg", "SMTP", "anna@example.org"));
            Contact exchange = new Contact(Mail("Ben Ott", "EX", "/O=ORG/CN=BEN"));

            Assert.Equal("anna@example.org", smtp.ContactString);
            Assert.Equal("Anna Berg", smtp.DisplayString);
            Assert.Equal("Ben Ott", exchange.ContactString);
            // A null SMTP address is expected to throw NullReferenceException rather than fall
            // back to the name.
            Assert.Throws<NullReferenceException>(() => new Contact(Mail("No Address", "SMTP", null)));
        }

        [Fact]
        public void OutlookContactIsLinkedByEntryIdAndKeyedByAddressType()
        {
            Contact smtp = new Contact(new ContactItem { EntryID = "E1", FullName = "Anna Berg", Email1AddressType = "SMTP", Email1Address = "anna@example.org" });
            Contact exchange = new Contact(new ContactItem { EntryID = "E2", FullName = "Ben Ott", Email1AddressType = "EX", Email1Address = "/O=ORG/CN=BEN" });

            Assert.Equal("E1", smtp.OutlookContact);
            Assert.Equal("anna@example.org", smtp.ContactString);
            Assert.Equal("Anna Berg", smtp.DisplayString);
            Assert.Equal("Ben Ott", exchange.ContactString);
            // A contact item with only its address type set is expected to throw
            // NullReferenceException at construction.
            Assert.Throws<NullReferenceException>(() => new Contact(new ContactItem { Email1AddressType = "EX" }));
        }

        [Fact]
        public void RecipientIsKeyedByAddressOnlyWhenItIsAnEmailAddress()
        {
            // The letter case of the address is kept as given. An Exchange-style path is not an
            // email address, so the name becomes the key instead.
            Assert.Equal("Anna@Example.org", new Contact(new Recipient { Name = "Anna Berg", Address = "Anna@Example.org" }).ContactString);
            Assert.Equal("Ben Ott", new Contact(new Recipient { Name = "Ben Ott", Address = "/O=ORG/CN=BEN" }).ContactString);
        }

        [Fact]
        public void SamePersonFromSenderAndRecipientIsOneContact()
        {
            Contact sender = new Contact(Mail("Anna Berg", "SMTP", "anna@example.org"));
            Contact recipient = new Contact(new Recipient { Name = "Anna B.", Address = "anna@example.org" });
            // Equality and hashing both follow the key, not the display name. A recipient with a
            // different name but the same address therefore matches in a list and as a dictionary
            // key.
            Dictionary<Contact, int> counts = new Dictionary<Contact, int> { { sender, 1 } };

            Assert.Contains(recipient, new List<Contact> { sender });
            Assert.True(counts.ContainsKey(recipient));
            Assert.NotEqual(sender, new Contact("ben@example.org"));
            Assert.False(sender.Equals(new DerivedContact("anna@example.org")));
            Assert.False(sender.Equals(null));
        }

        [Fact]
        public void DisplayStringsShowUnreadStateAndCounts()
        {
            // ToString gives the display name, prefixed with an unread marker once UnreadMails is
            // set. ContactInformation reads received count In, then sent count Out.
            Contact contact = new Contact("anna@example.org", "Anna Berg") { ReceivedFromCount = 3, SentToCount = 2 };

            Assert.Equal("Anna Berg", contact.ToString());
            contact.UnreadMails = true;
            Assert.Equal("(Unread Mail) Anna Berg", contact.ToString());
            Assert.Equal("3 In / 2 Out", contact.ContactInformation);
        }

        [Fact]
        public void ExtendedInformationPrefersOutlookThenFacebookThenText()
        {
            // The setter stores free text, but the getter ranks links above it. A FacebookUID of
            // 42 hides the text, and an OutlookContact hides both.
            Contact contact = new Contact("anna@example.org");
            Assert.Equal("Unconnected Contact", contact.ExtendedInformation);
            contact.ExtendedInformation = "Met at the fair";
            Assert.Equal("Met at the fair", contact.ExtendedInformation);
            contact.FacebookUID = 42;
            Assert.Equal("Connected with facebook", contact.ExtendedInformation);
            contact.OutlookContact = "E1";
            Assert.Equal("Connected Outlook Contact", contact.ExtendedInformation);
        }

        [Fact]
        public void RatingsScoreComesFromCountsWhateverTheLink()
        {
            // All three contacts have 1 sent and 2 received. The expected score of 0.59999 to five
            // places must not change when a Facebook or Outlook link is added.
            Contact plain = new Contact("a") { SentToCount = 1, ReceivedFromCount = 2 };
            Contact facebook = new Contact("b") { SentToCount = 1, ReceivedFromCount = 2, FacebookUID = 42 };
            Contact outlook = new Contact("c") { SentToCount = 1, ReceivedFromCount = 2, OutlookContact = "E1" };

            Assert.Equal(0.59999, plain.RatingsScore, 5);
            Assert.Equal(plain.RatingsScore, facebook.RatingsScore);
            Assert.Equal(plain.RatingsScore, outlook.RatingsScore);
        }

        [Fact]
        public void ContactPictureIsSavedOnceAsContactEntryIdJpg()
        {
            // A fresh GUID folder keeps runs apart. The folder is passed with a trailing
            // separator, and the file name is appended directly after it.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            ContactItem item = new ContactItem { EntryID = "E1", HasPicture = true };
            item.Attachments.Add(new Attachment("ContactPicture.jpg", new byte[] { 1, 2, 3 }));
            try
            {
                // The file is named Contact_ plus the EntryID plus .jpg, and the bytes of the
                // ContactPicture.jpg attachment are written unchanged.
                Assert.Equal(dir + "\\Contact_E1.jpg", Contact.GetContactPicturePath(item, dir + Path.DirectorySeparatorChar));
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "Contact_E1.jpg")));

                // After the attachment is replaced, a second call must leave the first bytes on
                // disk, so an existing file is not overwritten.
                item.Attachments[0] = new Attachment("ContactPicture.jpg", new byte[] { 4 });
                Contact.GetContactPicturePath(item, dir + Path.DirectorySeparatorChar);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "Contact_E1.jpg")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ContactPicturePathDefaultsToTempFolder()
        {
            // A GUID EntryID keeps the temp file name unique, and the finally block deletes it.
            ContactItem item = new ContactItem { EntryID = Guid.NewGuid().ToString(), HasPicture = true };
            item.Attachments.Add(new Attachment("ContactPicture.jpg", new byte[] { 1 }));
            string saved = Path.Combine(Path.GetTempPath(), "Contact_" + item.EntryID + ".jpg");
            try
            {
                Assert.EndsWith("Contact_" + item.EntryID + ".jpg", Contact.GetContactPicturePath(item));
                Assert.True(File.Exists(saved));
            }
            finally
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void ContactPicturePathIsEmptyWithoutPictureOrWhenSaveFails()
        {
            ContactItem noPicture = new ContactItem { EntryID = "E1" };
            noPicture.Attachments.Add(new Attachment("ContactPicture.jpg", new byte[] { 1 }));
            ContactItem otherAttachment = new ContactItem { EntryID = "E2", HasPicture = true };
            otherAttachment.Attachments.Add(new Attachment("Photo.jpg", new byte[] { 1 }));
            ContactItem picture = new ContactItem { EntryID = "E3", HasPicture = true };
            picture.Attachments.Add(new Attachment("ContactPicture.jpg", new byte[] { 1 }));
            // A folder that does not exist makes the save fail. The three items cover the
            // empty-string cases: HasPicture false, no attachment named ContactPicture.jpg, and a
            // failed save.
            string missingFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "x");

            Assert.Equal("", Contact.GetContactPicturePath(noPicture, missingFolder));
            Assert.Equal("", Contact.GetContactPicturePath(otherAttachment, missingFolder));
            Assert.Equal("", Contact.GetContactPicturePath(picture, missingFolder));
        }

        [Fact]
        public void SerializedContactKeepsDataButNotUnreadState()
        {
            // UnreadMails and UnreadMailsList are filled before serializing. This shows they do
            // not survive the round trip, while counts, display name and connected contacts do.
            Contact contact = new Contact("anna@example.org", "Anna Berg") { ReceivedFromCount = 3, SentToCount = 2, UnreadMails = true };
            contact.ConnectedContacts.Add(new Contact("ben@example.org"));
            contact.UnreadMailsList.Add(new MailItem());

            BinaryFormatter formatter = new BinaryFormatter();
            Contact copy;
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, contact);
                stream.Position = 0;
                copy = (Contact)formatter.Deserialize(stream);
            }

            Assert.Equal(contact, copy);
            Assert.Equal("Anna Berg", copy.DisplayString);
            Assert.Equal("3 In / 2 Out", copy.ContactInformation);
            Assert.Equal(new Contact("ben@example.org"), Assert.Single(copy.ConnectedContacts));
            Assert.False(copy.UnreadMails);
            // The list comes back null, not empty, so code reading a deserialized contact must
            // check for null before using it.
            Assert.Null(copy.UnreadMailsList);
        }
    }
}
