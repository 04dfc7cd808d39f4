/*
 * Holds a typed attribute value with its audit data and a deleted flag; AttributeType gives the
 * name and description of that kind of value.
 */
namespace GardaRen.ApiModels
{
    public class AttributeItem
    {
        public AttributeType Type { get; set; }
        public string Value { get; set; }
        public Auditing Auditing { get; set; }
        public bool Deleted { get; set; }
    }

    public class AttributeType
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
