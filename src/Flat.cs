/*
 * Plain data holder pairing a flat number with its residents.
 */
using System.Collections.Generic;

namespace MongoDB1
{
    public class Flat
    {
        public int FlatNumber { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public IList<Resident> Residents {get; set; }
        
    }
}
