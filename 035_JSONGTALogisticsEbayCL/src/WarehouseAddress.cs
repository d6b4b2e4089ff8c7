/*
 * Shows an input window with five text boxes prefilled from the ids and agent address it is given.
 * On accept it checks the two ids and stores them, with a new agent address, for the caller to
 * read.
 */
namespace JSON.GTA.Logistics.EbayCL
{
    using System.Windows.Controls;
    using ControlLibrary;
    using JSON.GTA.Entity.Warehouse;

    /// <summary>
    /// Asks for the carrier addresses every order ships with: the ship-from and pickup address
    /// ids the carrier gave, and the collection agent.
    /// </summary>
    public class WarehouseAddress : InputWindowBase
    {
        /// <summary>
        /// These are created once with the window; Accept writes only their AddressId, so the
        /// caller reads the ids from these objects.
        /// </summary>
        internal readonly Address _senderAddresss = new Address();
        internal readonly Address _pickUpAddress = new Address();
        readonly TextBox sender, pickUp, agentName, agentStreet, agentPhone;

        public WarehouseAddress(long shipFromAddressId, long consignPreferenceId, Address agentAddress)
            : base("发货地址")
        {
            // An id of zero shows as an empty box rather than as 0.
            sender = AddTextBox("发货地址编号：", shipFromAddressId == 0 ? null : shipFromAddressId.ToString(), false);
            pickUp = AddTextBox("揽收地址编号：", consignPreferenceId == 0 ? null : consignPreferenceId.ToString(), false);
            agentName = AddTextBox("代收点名称：", agentAddress?.Name, false);
            agentStreet = AddTextBox("代收点地址：", agentAddress?.StreetAddress, false);
            agentPhone = AddTextBox("代收点电话：", agentAddress?.Phone, false);
            AddButtons();
        }

        public Address AgentAddress { get; private set; }

        protected override bool Accept()
        {
            long senderId, pickUpId;
            // Both boxes must parse as whole numbers after trimming; if either fails, a message is
            // shown and the window stays open.
            if (!long.TryParse(sender.Text.Trim(), out senderId) || !long.TryParse(pickUp.Text.Trim(), out pickUpId))
            {
                MessageBoxHelper.ShowMessage("请选择相应的地址");
                return false;
            }
            _senderAddresss.AddressId = senderId;
            _pickUpAddress.AddressId = pickUpId;
            // Built anew on each accept; the agent fields are not required and are kept as trimmed
            // text, empty when left blank.
            AgentAddress = new Address { Name = agentName.Text.Trim(), StreetAddress = agentStreet.Text.Trim(), Phone = agentPhone.Text.Trim() };
            return true;
        }
    }
}
