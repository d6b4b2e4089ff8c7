/*
 * A WPF user control for a product's certification data, whose qualification list, product and
 * shop are dependency properties for binding. Its two click handlers both open the image-selection
 * dialog with the product's images and the current shop. One handler passes the chosen URLs back
 * through its event arguments. The other stores the first chosen URL in a category qualification
 * taken from the clicked hyperlink. Both handlers need Product and CurrentShop set before the user
 * clicks, since they read them directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// ProductCertification.xaml 的交互逻辑
    /// </summary>
    public partial class ProductCertification : UserControl
    {
        #region 依赖属性

        public static readonly DependencyProperty QualificationDatasProperty =
            DependencyProperty.Register("QualificationDatas", typeof(IEnumerable<CategoryQualification>), typeof(ProductCertification), new PropertyMetadata(default(IEnumerable<CategoryQualification>)));
        public static readonly DependencyProperty ProductProperty =
            DependencyProperty.Register("Product", typeof(ChoiceProductInfo), typeof(ProductCertification), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentShopProperty =
            DependencyProperty.Register("CurrentShop", typeof(OnlineShop), typeof(ProductCertification), new PropertyMetadata(null));
        #endregion

        #region 属性
        public IEnumerable<CategoryQualification> QualificationDatas
        {
            get { return (IEnumerable<CategoryQualification>)GetValue(QualificationDatasProperty); }
            set { SetValue(QualificationDatasProperty, value); }
        }
        public ChoiceProductInfo Product
        {
            get { return (ChoiceProductInfo)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }
        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }
        #endregion

        public ProductCertification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles image requests that arrive with ImageUrisEventArgs, and returns the chosen URLs
        /// to the raiser through e.Images.
        /// </summary>
        private void AddImage_Click(object sender, ImageUrisEventArgs e)
        {
            ControlLibrary.NewAddImages addImages = new ControlLibrary.NewAddImages(Product.GetImages, CurrentShop, 1);
            // ShowDialog returns bool?, and the ?? false treats a null result the same as a
            // cancel. In that case e.Images keeps whatever value it already had.
            if (addImages.ShowDialog() ?? false)
                e.Images = addImages.ImageUrls;
        }

        /// <summary>
        /// Overload for a hyperlink click. The hyperlink's Tag must be an object[] whose first
        /// element is the CategoryQualification to update.
        /// </summary>
        private void AddImage_Click(object sender, RoutedEventArgs e)
        {
            ControlLibrary.NewAddImages addImages = new ControlLibrary.NewAddImages(Product.GetImages, CurrentShop, 1, SelectImageType.CertificationParam);
            // FirstOrDefault takes only the first selected URL. If the list is empty, it yields
            // null and clears the qualification's Value.
            if (addImages.ShowDialog() ?? false)
            {
                (((sender as Hyperlink).Tag as object[])[0] as CategoryQualification).Value = addImages.ImageUrls.FirstOrDefault();
            }
        }
    }
}
