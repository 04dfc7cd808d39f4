/*
 * Holds a postal and contact address used by BondRelease, DeliveryAddress and other documents;
 * every member is an unvalidated string with no default, so any may be null.
 */
namespace GardaRen.ApiModels
{
    public class Address
    {
        public string AltId { get; set; }

        public string ContactName { get; set; }
        public string CompanyName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string Area { get; set; }
        public string Postcode { get; set; }
        public string CountryIso2 { get; set; }
        public string PhoneNo { get; set; }
        public string Email { get; set; }
    }
}
