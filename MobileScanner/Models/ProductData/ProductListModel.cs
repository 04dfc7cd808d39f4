/*
 * Backs a product lookup screen. It loads the company list, selects a company by name and fills
 * ProductList with that company's products, either all of them or those matching a search term.
 * ProductList is created once in the constructor and refilled in place, so bindings to it stay
 * attached. CompanyList stays null until LoadCompaniesAsync runs.
 */
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MobileScanner.Models.ProductData
{
    class ProductListModel : ViewModelBase
    {
        private List<WmsCompany> CompanyListField { get; set; }
        public List<WmsCompany> CompanyList
        {
            get => CompanyListField;
            set
            {
                CompanyListField = value;
                OnPropertyChanged("CompanyList");
            }
        }

        private WmsCompany CompanySelectedField { get; set; }
        public WmsCompany CompanySelected 
        {
            get => CompanySelectedField;
            set
            {
                CompanySelectedField = value;
                OnPropertyChanged("CompanySelected");
            }
        }

        private ObservableCollection<Product> ProductListField { get; set; }
        public ObservableCollection<Product> ProductList
        {
            get => ProductListField;
            set
            {
                ProductListField = value;
                OnPropertyChanged("ProductList");
            }
        }


        public ProductListModel()
        {
            ProductList = new ObservableCollection<GardaRen.ApiModels.Wms.Product>();

            
        }

        /// <summary>
        /// The list is cleared first, so a new search replaces the old results. A null, empty or
        /// whitespace-only term fetches every product for the company. Any other term goes to
        /// FindAsync. Each product is added on its own, so bound views get one collection-changed
        /// event per item.
        /// </summary>
        public async Task LoadProductList(WmsCompany wmsCompany, string searchTerm)
        {
            CompanySelected = wmsCompany;
            ProductList.Clear();
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                (await App.ProductClient.FetchAllAsync(CompanySelected.Id, false)).ToList().ForEach(prod =>
                {
                    ProductList.Add(prod);
                });
            }
            else
            {
                (await App.ProductClient.FindAsync(CompanySelected.Id, searchTerm)).ToList().ForEach(prod =>
                {
                     ProductList.Add(prod);
                });
            }
            


        }

        public async Task LoadCompaniesAsync()
        {
            CompanyList = await App.CompanyClient.GetListAsync();
        }

        /// <summary>
        /// The match is exact on Name, and First throws when nothing matches or the list is empty.
        /// LoadProductList clears the list again, so the clear here only empties the view before
        /// the company is set.
        /// </summary>
        public async Task SelectCompanyAsync(string companyName, string searchTerm)
        {
            CompanySelected = CompanyList.First(f => f.Name == companyName);
            ProductList.Clear();

            await LoadProductList(CompanySelected, searchTerm);            
        }
    }
}
