/*
 * Plain data record of one resident's name, birth date and email address.
 */
using System;

namespace MongoDB1
{
    public class Resident
    {
        public string Name { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string Email { get; set; }
    }
}
