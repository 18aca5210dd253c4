/*
 * Checks that PersonMock returns ten sample people, each shown as last name then first name, and
 * that repeated calls return the same collection instance.
 */
using SNAIL;
using Xunit;

namespace Tests
{
    public class ContactListTests
    {
        [Fact]
        public void ListShowsTheSameTenSamplePeople()
        {
            PersonCollection people = PersonMock.GetPeople();

            Assert.Equal(10, people.Count);
            Assert.Equal("LastName0, FirstName0", people[0].ToString());
            Assert.Equal("LastName9, FirstName9", people[9].ToString());
            Assert.Same(people, PersonMock.GetPeople());
        }
    }
}
