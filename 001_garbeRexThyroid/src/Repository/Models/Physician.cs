/*
 * Maps a physician's contact, address and login details to the Physicians table in SQLite, with an
 * Id that SQLite assigns on insert; nothing here computes or checks any value.
 */
using SQLite;

namespace garbeRex.Thyroid.Repository.Models
{
    [Table("Physicians")]
    public class Physician
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PhoneNumber { get; set; }

        public string Email { get; set; }

        public string Address { get; set; }

        public string Street { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public int PostalCode { get; set; }

        public string Country { get; set; }

        public string Stencil { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
