/*
 * Edits the scan registration data of one product and saves it. The constructor makes sure the
 * product has at least one scan data entry, and SaveData writes that first entry and then the
 * product.
 */
using GardaRen.ApiModels.Wms;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MobileScanner.Models.ProductData
{
    public class RegisterBarcodeModel : ViewModelBase
    {
        private string MessageField { get; set; }
        public string Message
        {
            get => MessageField;
            set
            {
                MessageField = value;

                OnPropertyChanged("Message");
            }
        }

        private WmsCompany CompanyField { get; set; }
        public WmsCompany Company
        {
            get => CompanyField;
            set 
            {
                CompanyField = value;

                OnPropertyChanged("Company");
            }
        }

        private Product ProductField { get; set; }

        public Product Product
        {
            get => ProductField;
            set
            {
                ProductField = value;

                OnPropertyChanged("Product");                
            }            
        }


        /// <summary>
        /// ScanningData must be non-null. When it is empty, an entry tied to the product's Id is
        /// added, so the First() call in SaveData always finds one.
        /// </summary>
        public RegisterBarcodeModel(WmsCompany wmsCompany, Product product)
        {
            CompanyField = wmsCompany;
            ProductField = product;

            //add new registration data field if none available.
            if (!ProductField.ScanningData.Any())
            {
                ProductField.ScanningData.Add(new ProductScanData() 
                { 
                     ProductId = ProductField.Id
                });
            }
        }



        /// <summary>
        /// Only the first scan data entry is sent. The scan data is saved before the product, and
        /// an exception from the first call stops the second.
        /// </summary>
        public async Task SaveData()
        {            
            await App.ProductClient.SaveScanDataAsync(Product.Id, Product.ScanningData.First());
            await App.ProductClient.SaveAsync(Product);
        }
    }
}
