/*
 * Checks that Thread orders its messages by conversation index, takes start time and topic from
 * the first ordered message, and rejects an empty list. The messages are passed out of order, so
 * the sort alone decides the result.
 */
using Microsoft.Office.Interop.Outlook;
using SNAIL.Classes;
using System;
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class ThreadTests
    {
        private static MailMessage Message(string index, DateTime received)
        {
            return new MailMessage(new MailItem { ConversationIndex = index, ReceivedTime = received, ConversationTopic = "Lunch" });
        }

        [Fact]
        public void ThreadIsOrderedByConversationIndexAndStartsAtTheFirst()
        {
            // Each reply's index begins with its parent's index and is longer, so sorting puts the
            // three in reply order.
            MailMessage start = Message("01C8A1B2C3", new DateTime(2026, 1, 5, 9, 0, 0));
            MailMessage reply = Message("01C8A1B2C30000000010", new DateTime(2026, 1, 5, 10, 0, 0));
            MailMessage replyToReply = Message("01C8A1B2C300000000100000000020", new DateTime(2026, 1, 5, 11, 0, 0));

            Thread thread = new Thread(new List<MailMessage> { replyToReply, start, reply });

            Assert.Equal(new[] { start, reply, replyToReply }, thread.MessageObjects);
            Assert.Equal(new DateTime(2026, 1, 5, 9, 0, 0), thread.ThreadStartDateTime);
            Assert.Equal("Lunch", thread.ThreadTopic);
            Assert.Equal(new DateTime(2026, 1, 5, 9, 0, 0).ToString() + "-----TOPIC-----Lunch", thread.ToString());
        }

        [Fact]
        public void EmptyThreadThrows()
        {
            // An empty list is expected to throw ArgumentOutOfRangeException at construction
            // rather than yield an empty thread.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Thread(new List<MailMessage>()));
        }
    }
}
