/*
 * Couples a Guid with one boolean flag; no meaning is fixed here.
 */
using System;

namespace GardaRen.ApiModels
{
    public class IdBool
    {
        public Guid Id { get; set; }
        public bool Bool { get; set; }
    }
}
