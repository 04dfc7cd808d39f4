/*
 * Holds height, width, length and weight as decimals; no units are fixed here.
 */
namespace GardaRen.ApiModels
{
    public class Dimensions
    {
        public decimal Height { get; set; }
        public decimal Width { get; set; }
        public decimal Length { get; set; }
        public decimal Weight { get; set; }
    }
}
