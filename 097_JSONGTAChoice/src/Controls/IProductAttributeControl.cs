/*
 * Lets an attribute control load the child attributes of a value.
 */
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.Controls
{
    interface IProductAttributeControl
    {
        void LoadChildAttributes(AliProductAttributeValue2 value);

    }
}
