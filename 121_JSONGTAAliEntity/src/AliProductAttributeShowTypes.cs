namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// How a category attribute is shown and filled in, as the platform names it.
    /// </summary>
    public enum AliProductAttributeShowTypes
    {
        Unknow,
        list_box,
        ListBox,
        CheckBox,
        Input,
        SingleInput,
        MultiInput,
        MultiLineInput,
        NumberInput,
        NumberRange,
        DateInput,
        Date,
        Interval,
        GroupTable,
        GroupItem,
        CarCascade,
        Color,
        ComboBox,
        MultiSelect,
        RadioButton,
        SearchBox,
        SelectAndInput,
        SelectSingle,
        SlideBar,
        Table,
        TableItem,
        Text,
        TextArea,
        Unit
    }
}
