/*
 * A WPF user control whose PersonList shows ten generated placeholder people as soon as it is
 * constructed. PersonMock builds them once into a shared static collection, and each Person shows
 * as "Last, First".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace SNAIL
{
    /// <summary>
    /// Interaction logic for ContactList.xaml
    /// </summary>
    public partial class ContactList : UserControl
    {
        public ContactList()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates PersonList.
            InitializeData();
        }

        private void InitializeData()
        {
            PersonList.ItemsSource = PersonMock.GetPeople();
        }

        private void PersonList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }

    public class Person
    {
        public String FirstName { get; set; }
        public String LastName { get; set; }

        public override string ToString()
        {
            // Person 3 shows as "LastName3, FirstName3".
            return String.Format("{0}, {1}", LastName, FirstName);
        }
    }

    public class PersonCollection : ObservableCollection<Person>
    {
    }

    public static class PersonMock
    {
        /// <summary>
        /// A single static collection, so every ContactList binds to the same object and sees the
        /// same changes.
        /// </summary>
        private static PersonCollection people = new PersonCollection();
        public static PersonCollection GetPeople()
        {
            // Once the collection is filled it is returned as is, so repeated calls never add a
            // second set of ten.
            if (people.Count > 0)
            {
                return people;
            }

            for (int i = 0; i < 10; i++)
            {
                people.Add(new Person { FirstName = "FirstName" + i, LastName = "LastName" + i });
            }
            return people;
        }
    }



}
