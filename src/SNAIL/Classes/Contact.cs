/*
 * Models one correspondent built from an Outlook MailItem, ContactItem or Recipient, or from plain
 * strings. ContactString is its identity: Equals and GetHashCode look only at it, so two contacts
 * with the same address match whatever their display names. Sent and received counters feed
 * ContactInformation and RatingsScore. The Outlook entry id and the Facebook id decide the label
 * that ExtendedInformation returns. The class is serializable, but the unread-mail flag and list
 * are not serialized, so after binary deserialization they come back as false and null rather than
 * their initial values.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SNAIL.Classes
{
    [Serializable()]
    public class Contact
    {
        /// <summary>
        /// new DateTime() is DateTime.MinValue, so these dates read as MinValue until a caller sets
        /// them.
        /// </summary>
        private DateTime _LastConversationDateTime = new DateTime();
        private DateTime _LastMessageSent = new DateTime();
        private DateTime _LastMessageReceived = new DateTime();
        /// <summary>
        /// Null means no Facebook link; ExtendedInformation checks this after the Outlook link.
        /// </summary>
        private long? _FacebookUID = null;
        private List<Contact> _ConnectedContacts = new List<Contact>();
        private string _ExtendedInformation;
        private double _RatingModifier;
        private int _ReceivedFromCount = 0;
        private int _SentToCount = 0;
        private string _DisplayString;
        private string _ContactString;

        /// <summary>
        /// Kept out of serialization; ToString reads this flag to prefix the display text.
        /// </summary>
        [field: NonSerialized()]
        private bool _UnreadMails = false;

        /// <summary>
        /// Not serialized, so after binary deserialization this list is null, not empty, because
        /// field initializers do not run then.
        /// </summary>
        [field: NonSerialized()]
        private List<MailItem> _UnreadMailsList = new List<MailItem>();

        /// <summary>
        /// Holds the Outlook EntryID; a non-null value makes ExtendedInformation report a connected
        /// Outlook contact.
        /// </summary>
        private string _OutlookContact;
        private string _ContactImagePath;

        /// <summary>
        /// Get the DateTime of the last Message between this contacts and myself
        /// </summary>
        public DateTime LastConversationDateTime
        {
            get { return _LastConversationDateTime; }
            set { _LastConversationDateTime = value; }
        }

        public DateTime LastMessageSent
        {
            get { return _LastMessageSent; }
            set { _LastMessageSent = value; }
        }

        public DateTime LastMessageReceived
        {
            get { return _LastMessageReceived; }
            set { _LastMessageReceived = value; }
        }

        public long? FacebookUID
        {
            get { return _FacebookUID; }
            set { _FacebookUID = value; }
        }

        public List<Contact> ConnectedContacts
        {
            get { return _ConnectedContacts; }
            set { _ConnectedContacts = value; }
        }
        
        /// <summary>
        /// Get the Path of the Outlook-Contact´s picture if there is one
        /// </summary>
        /// <param name="contact"></param>
        /// <returns></returns>
        public static string GetContactPicturePath(ContactItem contact)
        {
            // Passes the temp folder path, whose trailing separator lets GetDirectoryName keep the
            // whole folder.
            return GetContactPicturePath(contact, System.IO.Path.GetTempPath());
        }

        /// <summary>
        /// Get the Path of the Outlook-Contact´s picture if there is one and copy it to the given path
        /// </summary>
        /// <param name="contact">Outlook contact</param>
        /// <param name="path">Path to copy the file into</param>
        /// <returns></returns>
        public static string GetContactPicturePath(ContactItem contact, string path)
        {
            // Stays empty when there is no picture, no attachment named ContactPicture.jpg, or
            // saving fails.
            string imagePath = "";
            if (contact.HasPicture)
            {
                foreach (Attachment attach in contact.Attachments)
                {
                    if(attach.DisplayName == "ContactPicture.jpg")
                    {
                        try
                        {
                            // The path goes through GetDirectoryName, so a folder must end with a
                            // separator: "C:\Pics\" gives "C:\Pics\Contact_<EntryID>.jpg", while
                            // "C:\Pics" drops the last segment and gives
                            // "C:\Contact_<EntryID>.jpg".
                            imagePath = System.IO.Path.GetDirectoryName(path) + "\\Contact_" + contact.EntryID + ".jpg";
                            // An existing file is reused as is, so a picture changed in Outlook is
                            // not written again while the old file remains.
                            if (!System.IO.File.Exists(imagePath))
                            {
                                attach.SaveAsFile(imagePath);
                            }
                        }
                        catch
                        {
                            // Any failure in building the path or saving the file ends in an empty
                            // path rather than an exception.
                            imagePath = "";
                        }
                    }
                }
            }
            return imagePath;
        }


        /// <summary>
        /// Construct the Contact with a MailItem object for following Data: SenderEmailAddress, SenderName, SenderEmailType
        /// </summary>
        /// <param name="MailObject">MailItem object of type System.NullReferenceException if the constructing information is 0</param>
        public Contact(MailItem MailObject)
        {
            _DisplayString = MailObject.SenderName;

            // Senders whose address type is not SMTP are identified by their name instead of their
            // address.
            if (MailObject.SenderEmailType != "SMTP")
            {
                _ContactString = (MailObject.SenderName);
            }
            else
            {
                _ContactString = (MailObject.SenderEmailAddress);
            }

            // A null identity would make GetHashCode throw, so construction is refused here.
            if (_ContactString == null)
                throw new NullReferenceException();
        }

        /// <summary>
        /// Construct the Contact with an Outlook ContactItem object for following Data: EntryID, FullName, Email1Address, Email1AddressType
        /// </summary>
        /// <param name="ContactObject">Outlook ContactItem object thow a type System.NullReferenceException if the constructing information is 0</param>
        public Contact(ContactItem ContactObject)
        {
            _OutlookContact = ContactObject.EntryID;
            _DisplayString = ContactObject.FullName;

            if (ContactObject.Email1AddressType != "SMTP")
            {
                _ContactString = (ContactObject.FullName);
            }
            else
            {
                _ContactString = (ContactObject.Email1Address);
            }

            if (_ContactString == null)
                throw new NullReferenceException();
        }

        /// <summary>
        /// Construct the Contact with an Outlook Recipient object for following Data: Address, Name
        /// </summary>
        /// <param name="RecipientObject">Outlook Recipient object of type System.NullReferenceException if the constructing information is 0</param>
        public Contact(Recipient RecipientObject)
        {
            _DisplayString = RecipientObject.Name;

            // Unlike the other constructors, the choice here rests on the regex and not on an
            // address type; Regex.IsMatch throws ArgumentNullException for a null Address.
            if (IsEmailAddress(RecipientObject.Address))
            {
                _ContactString = (RecipientObject.Address);
            }
            else
            {
                _ContactString = RecipientObject.Name;
            }

            if (_ContactString == null)
                throw new NullReferenceException();
        }

        /// <summary>
        /// The one string serves as both identity and display text; nothing here rejects null.
        /// </summary>
        public Contact(string ContactString)
        {
            _ContactString = ContactString;
            _DisplayString = ContactString;
        }

        static private bool IsEmailAddress(String text)
        {
            return new Regex("^[A-Z0-9._%-]+@[A-Z0-9.-]+\\.[A-Z]{2,4}$" ,RegexOptions.IgnoreCase).IsMatch(text);
        }

        public Contact(string ContactString, string DisplayString)
        {
            _ContactString = ContactString;
            _DisplayString = DisplayString;
        }

        public override string ToString()
        {
            // A contact displayed as "X" shows as "(Unread Mail) X" while the flag is set.
            if (_UnreadMails)
            {
                return "(Unread Mail) " + this._DisplayString;
            }
            else
            {
                return this._DisplayString;
            }
        }

        public string ContactInformation
        {
            // With 3 received and 5 sent this reads "3 In / 5 Out".
            get { return ReceivedFromCount + " In / " + _SentToCount + " Out"; }
        }

        public string ExtendedInformation
        {
            get 
            {
                // Checked in priority order: an Outlook link wins over Facebook, and the stored
                // text shows only when neither link exists.
                if (_OutlookContact != null)
                {
                    return "Connected Outlook Contact";
                }
                else if (_FacebookUID != null)
                {
                    return "Connected with facebook";
                }
                else if (_ExtendedInformation != null)
                {
                    return _ExtendedInformation;
                }
                else
                {
                    return "Unconnected Contact";
                }
            }
            set { _ExtendedInformation = value; }
        }

        public override bool Equals(object obj)
        {
            // The exact type check means an instance of a derived type never equals a Contact.
            if (obj != null && obj.GetType().Equals(typeof(Contact)))
            {
                Contact c = (Contact)obj;
                if (c.ContactString == this.ContactString)
                    return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Throws NullReferenceException if ContactString is null, which the string
            // constructors and the setter allow.
            return _ContactString.GetHashCode();
        }

        public double RatingsScore
        {
            get
            {
                
                // Each of the three branches uses the same formula. The 0.00001 terms keep the
                // division defined at zero counts. With sent 4 and received 2, a = |1 -
                // 4.00001/2.00001| ≈ 1.0 and the score is about 1.1/4 = 0.275. With both at 0, a =
                // 0 and the score is 0.1/0.00001 = 10000, so the more mail sent, the lower the
                // score.
                if (_OutlookContact != null)
                {
                    //Unterschied in den gesendeten und erhaltenen Emails
                    double a = Math.Abs(1 - (Convert.ToDouble(this.SentToCount) + 0.00001) / (Convert.ToDouble(this.ReceivedFromCount) + 0.00001));

                    //Score
                    return (a+0.1)/(this.SentToCount + 0.00001);
                }
                else if (_FacebookUID != null)
                {
                    double a = Math.Abs(1 - (Convert.ToDouble(this.SentToCount) + 0.00001) / (Convert.ToDouble(this.ReceivedFromCount) + 0.00001));

                    return (a+0.1)/(this.SentToCount + 0.00001);
                }
                else
                {
                    double a = Math.Abs(1 - (Convert.ToDouble(this.SentToCount) + 0.00001) / (Convert.ToDouble(this.ReceivedFromCount) + 0.00001));

                    return (a+0.1)/(this.SentToCount + 0.00001);
                }
            }
        }

        public double RatingModifier
        {
            get { return _RatingModifier; }
            set { _RatingModifier = value; }
        }

        public int ReceivedFromCount
        {
            get { return _ReceivedFromCount; }
            set { _ReceivedFromCount = value; }
        }

        public int SentToCount
        {
            get { return _SentToCount; }
            set { _SentToCount = value; }
        }

        public string DisplayString
        {
            get { return _DisplayString; }
            set { _DisplayString = value; }
        }

        public string ContactString
        {
            get { return _ContactString; }
            set { _ContactString = value; }
        }

        public List<MailItem> UnreadMailsList
        {
            get { return _UnreadMailsList; }
            set { _UnreadMailsList = value; }
        }

        /// <summary>
        /// Does this Contact have an open mail? (this is shown in the display string)
        /// </summary>
        public bool UnreadMails
        {
            // Only ToString reads this flag; nothing ties it to the contents of UnreadMailsList.
            get { return _UnreadMails; }
            set { _UnreadMails = value; }
        }

        public string OutlookContact
        {
            // Set from EntryID by the ContactItem constructor and left null by the others.
            get { return _OutlookContact; }
            set { _OutlookContact = value; }
        }

        public string ContactImagePath
        {
            get { return _ContactImagePath; }
            set { _ContactImagePath = value; }
        }
    }
}
