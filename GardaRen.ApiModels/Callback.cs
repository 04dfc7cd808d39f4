/*
 * Pairs an ECallbackEvents trigger with the URL tied to that event.
 */
namespace GardaRen.ApiModels
{
    public class Callback
    {
        public ECallbackEvents Trigger { get; set; }
        public string Url { get; set; }
    }
}
