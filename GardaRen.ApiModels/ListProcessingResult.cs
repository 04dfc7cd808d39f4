/*
 * Holds the results of processing a list as success and failure entries, each pairing an item with
 * a message. Neither list is created here, so both start null.
 */
using System.Collections.Generic;

namespace GardaRen.ApiModels
{
    public class ListProcessingResult<T> where T : class
    {
        public string Messages { get; set; }
        public List<ListProcessingResultItem<T>> SuccessResults { get; set; }
        public List<ListProcessingResultItem<T>> FailedResults { get; set; }
    }

    public class ListProcessingResultItem<T>  where T : class
    {
        public T ListItem { get; set; }
        public string Message { get; set; }
    }
}
