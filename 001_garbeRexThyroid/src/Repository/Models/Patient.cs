/*
 * Maps a patient to the Patients table. Age, FullName and EchographiesCount are computed or set in
 * memory and not stored, and IsExpanded is a notifying UI flag.
 */
using SQLite;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace garbeRex.Thyroid.Repository.Models
{
    [Table("Patients")]
    public class Patient : INotifyPropertyChanged
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int Sex { get; set; }

        /// <summary>
        /// Gives whole years from BirthDate to the local clock: the year difference, minus one if
        /// this year's birthday is still ahead. With a 44-year gap, birth month 8 day 15 and today
        /// in month 3 gives 44 − 1 = 43, while on month 8 day 15 itself it stays 44. A 29 February
        /// birthday counts as reached on 1 March in other years.
        /// </summary>
        [Ignore]
        public int Age
        {
            get
            {
                var today = DateTime.Now;

                var age = today.Year - this.BirthDate.Year;
                if (today.Month < this.BirthDate.Month || (today.Month == this.BirthDate.Month && today.Day < this.BirthDate.Day))
                {
                    age--;
                }

                return age;
            }
        }
        public DateTime BirthDate { get; set; }

        [Ignore]
        public string FullName => $"{FirstName} {LastName}";

        public string PhoneNumber { get; set; }

        public string Email { get; set; }

        public string Address { get; set; }

        public string Street { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public int PostalCode { get; set; }

        public string Ocupation { get; set; }

        [Ignore]
        public int EchographiesCount { get; set; }

        private bool _isExpanded;

        [Ignore]
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
