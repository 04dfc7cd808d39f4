/*
 * Carries one file's raw bytes with its name, data type tag and audit details.
 */
namespace GardaRen.ApiModels
{
    public class FileAttachment
    {
        public string FileName { get; set; }

        public EDataType DataType { get; set; }

        public byte[] Data { get; set; }

        public Auditing Auditing { get; set; }
    }
}
