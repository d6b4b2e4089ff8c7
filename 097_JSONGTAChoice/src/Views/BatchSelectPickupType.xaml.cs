/*
 * Lets the user edit the pickup details of one receipt or fill in new pickup details that the
 * caller reads back from SelectPickupType. The constructor binds the page to the receipt's
 * PickupData, or to a fresh one when no receipt is given. With a receipt, confirming sends the
 * shop, receipt, pickup data and typed volume through ThreadProxy.Execute. The dialog closes with
 * DialogResult true only after the callback reports no error. Without a receipt, confirming closes
 * at once and nothing is submitted.
 */
using JSON.GTA.Utilities;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.BLL;
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Choice.Views
{
    public partial class BatchSelectPickupType : BaseWindow
    {
        /// <summary>
        /// The receipt being edited; null selects the standalone mode in which Determine_Click
        /// submits nothing.
        /// </summary>
        ChoicePickupOrder ChoicePickupOrder;

        public PickupData SelectPickupType { get; set; }

        /// <summary>
        /// Edits the pickup data of a receipt (the page's DataContext); without a receipt, new
        /// pickup data the caller reads back.
        /// </summary>
        public BatchSelectPickupType(ChoicePickupOrder choicePickupOrder = null)
        {
            InitializeComponent();
            this.ChoicePickupOrder = choicePickupOrder;
            this.DataContext = this.SelectPickupType = choicePickupOrder?.PickupData ?? new PickupData();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void Determine_Click(object sender, RoutedEventArgs e)
        {
            if (this.ChoicePickupOrder != null)
            {
                this.IsShowProgressBar = true;
                this.ProgressMessage = "正在提交修改....";
                // The volume box text is converted here for the request and converted again in the
                // callback to update the receipt, so the receipt changes only after the update
                // succeeds.
                ThreadProxy.Execute(ReceiptRecordBLL.CreateInstance().AscpPoUpdateSelfdelivery, this.ChoicePickupOrder.OwnerShop
                    , this.ChoicePickupOrder, this.SelectPickupType, estimategoodsvolume.Text.ToDouble(),
                     (result) =>
                     {
                         this.IsShowProgressBar = false;
                         // On error the message is shown and the dialog stays open, so the user
                         // can correct the input and confirm again.
                         if (result.HasError)
                         {
                             MessageBoxHelper.ShowMessage(result.Error.Message);
                         }
                         else
                         {
                             this.ChoicePickupOrder.EstimatedVolume = estimategoodsvolume.Text.ToDouble(0d);
                             this.DialogResult = true;
                         }
                     }, null);
            }
            else
            {
                this.DialogResult = true;
            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
