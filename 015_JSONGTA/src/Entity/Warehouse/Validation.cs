/*
 * Custom checks shaped for DataAnnotations, each taking the member value and a ValidationContext
 * and returning a ValidationResult. The checks that work on more than one field ignore the value
 * and cast the object being validated to a fixed type, so each one only fits members of that type.
 */
using System.ComponentModel.DataAnnotations;


namespace JSON.GTA.Entity.Warehouse
{
    public static class Validation
    {
        public static ValidationResult ValidationAddressPhoneAndMobile(string value, ValidationContext context)
        {
            // The cast assumes the object being validated is an Address; the phone value passed in
            // is not used.
            Address address = (Address)context.ObjectInstance;
            // Passes when at least one of the two numbers is non-blank, and fails only when both
            // are empty or whitespace.
            if (string.IsNullOrWhiteSpace(address.Phone) && string.IsNullOrWhiteSpace(address.Mobile))
            {
                return new ValidationResult(RSEntity.MobileAndPhoneBothAlternatives);
            }
            return ValidationResult.Success;
        }

        public static ValidationResult ValidationWarehouseOrderDomesticLogisticsCompany(string value, ValidationContext context)
        {
            // Always succeeds, whatever the input.
            return ValidationResult.Success;
        }


        public static ValidationResult ValidationWarehouseOrderDomesticTrackingNo(string value, ValidationContext context)
        {
            // Always succeeds, whatever the input.
            return ValidationResult.Success;
        }

        public static ValidationResult ValidationWarehouseOrderPickupType(string value, ValidationContext context)
        {
            // The cast assumes a WarehouseOrder; only PickupType.None fails, and the message says
            // the shipping method cannot be empty.
            WarehouseOrder order = (WarehouseOrder)context.ObjectInstance;
            if (order.PickupType == PickupType.None)
            {
                return new ValidationResult("发货方式不能为空");
            }
            return ValidationResult.Success;
        }
        
    }
}
