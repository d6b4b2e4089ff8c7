using System;

namespace Newtonsoft.Json
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple=false)]
    internal sealed class JsonObjectAttribute : JsonContainerAttribute
  {
    private MemberSerialization _memberSerialization;

    // Summary:
    //     Gets or sets the member serialization.
    public MemberSerialization MemberSerialization
    {
      get
      {
        return this._memberSerialization;
      }
      set
      {
        this._memberSerialization = value;
      }
    }

    /// <summary>
    /// Nullable so an unset value can be told apart from an explicit Default.
    /// </summary>
    internal Required? _itemRequired;

    // Summary:
    //     Gets or sets a value that indicates whether the object's properties are required.
    public Required ItemRequired
    {
      // An unset value reads as Required.Default; only _itemRequired shows whether it was set.
      get
      {
        Required? itemRequired = this._itemRequired;
        if (!itemRequired.HasValue)
          return Required.Default;

            return itemRequired.GetValueOrDefault();
        }
      set
      {
        this._itemRequired = new Required?(value);
      }
    }

    public JsonObjectAttribute()
    {
    }

    // Parameters:
    //   memberSerialization:
    //     The member serialization mode for the type.
    public JsonObjectAttribute(MemberSerialization memberSerialization)
    {
      // Same effect as setting MemberSerialization after the parameterless constructor.
      this.MemberSerialization = memberSerialization;
    }

    // Parameters:
    //   id:
    //     The container Id.
        public JsonObjectAttribute(string id)
          : base(id)
    {
    }
  }
}
