/*
 * Models one node in a tree of property and value choices, linked upward by ParentCascadeProp and
 * downward by ChildCascadeProp, whose setter wires each child's parent link. Equality and hashing
 * both walk the parent chain, so two nodes match only when their whole PropId/PropValueId paths
 * match. Setters raise PropertyChanged only on real changes. Checking or unchecking an "ALL" node
 * resets its siblings and their children.
 */
using System;
 using System.Collections.Generic;
 using System.ComponentModel;
 using Newtonsoft.Json;

namespace JSON.GTA.Lazada.Entity
 {
     public class LazadaCascadeProp : INotifyPropertyChanged, IEqualityComparer<LazadaCascadeProp>
     {
         /// <summary>
         /// The explicit event accessors store handlers in this field, which is left out of binary
         /// serialization.
         /// </summary>
         [NonSerialized]
         private PropertyChangedEventHandler _propertyChanged;
         private long _propId;
         private string _propName;
         private long _propValueId;
         private string _propValueName;
         private bool _isChecked;
         /// <summary>
         /// Children are left out of binary serialization here and out of JSON by the attribute on
         /// the property.
         /// </summary>
         [NonSerialized]
         private LazadaCascadeProp[] _childCascadeProp;
         private bool _leaf;

         /// <summary>
         /// Any argument that is not a LazadaCascadeProp becomes null, so the comparison returns
         /// false.
         /// </summary>
         public override bool Equals(object obj)
         {
             return Equals(this, obj as LazadaCascadeProp);
         }

         /// <summary>
         /// Null hashes to 0; otherwise the instance hash over the full parent path is used,
         /// matching what Equals compares.
         /// </summary>
         public int GetHashCode(LazadaCascadeProp obj)
         {
             return obj == null ? 0 : obj.GetHashCode();
         }

         public override int GetHashCode()
         {
             unchecked
             {
                 int hash = 17;
                 for (var node = this; node != null; node = node.ParentCascadeProp)
                 {
                     // Hashing starts at this node and moves toward the root; a lone node with
                     // PropId 1 and PropValueId 2 gives 17*31+1=528, then 528*31+2=16370.
                     hash = hash * 31 + node.PropId.GetHashCode();
                     hash = hash * 31 + node.PropValueId.GetHashCode();
                 }
                 return hash;
             }
         }

         public bool Equals(LazadaCascadeProp c1, LazadaCascadeProp c2)
         {

             // Both null falls through to the reference check below and returns true; exactly one
             // null returns false.
             if (c1 == null && c2 != null) return false;
             if (c1 != null && c2 == null) return false;
             if (c1 == c2) return true;
             return Equals1(c1, c2);
         }

         /// <summary>
         /// Expects both arguments to be non-null; the two-argument Equals screens nulls before
         /// calling it.
         /// </summary>
         public bool Equals1(LazadaCascadeProp c1, LazadaCascadeProp c2)
         {
             if (c1.PropId == c2.PropId && c1.PropValueId == c2.PropValueId)
             {
                 if (c1.ParentCascadeProp == null && c2.ParentCascadeProp == null) return true;
                 // Recurses through the two-argument Equals, so a node with a parent never equals
                 // one without, and comparison continues up to the roots.
                 return Equals(c1.ParentCascadeProp, c2.ParentCascadeProp);
             }
             return false;
         }

         public int Index { get; set; }

         public int ParentId { get; set; }

         public event PropertyChangedEventHandler PropertyChanged
         {
             add { _propertyChanged += value; }
             remove { _propertyChanged -= value; }
         }

         /// <summary>
         /// Only setters whose value actually differed call this, so assigning the same value
         /// notifies no one.
         /// </summary>
         protected virtual void OnPropertyChanged(string propertyName)
         {
             if (_propertyChanged != null)
             {           
                 _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
             }
         }


         public long PropId
         {
             get { return _propId; }
             set
             {
                 if (_propId != value)
                 {
                     _propId = value;
                     OnPropertyChanged("PropId");
                 }
             }
         }

         public string PropName
         {
             get { return _propName; }
             set
             {
                 if (_propName != value)
                 {
                     _propName = value;
                     OnPropertyChanged("PropName");
                 }
             }
         }

         public long PropValueId
         {
             get { return _propValueId; }
             set
             {
                 if (_propValueId != value)
                 {
                     _propValueId = value;
                     OnPropertyChanged("PropValueId");
                 }
             }
         }

         public string PropValueName
         {
             get { return _propValueName; }
             set
             {
                 if (_propValueName != value)
                 {
                     _propValueName = value;
                     OnPropertyChanged("PropValueName");
                 }
             }
         }

         public bool IsChecked
         {
             get { return _isChecked; }
             set
             {
                 if (_isChecked != value)
                 {
                     _isChecked = value;
                     OnPropertyChanged("IsChecked");

                     // Only a node whose PropValueName is "ALL" drives its siblings.
                     if (IsAll())
                     {
                         if (ParentCascadeProp?.ChildCascadeProp.IsEmptyAndGreaterThanZero() == true)
                         {
                             // Checking "ALL" disables and unchecks every other sibling and that
                             // sibling's own children; unchecking it re-enables them, still
                             // unchecked. Only one level below the siblings is touched.
                             foreach (var cascadeProp in ParentCascadeProp.ChildCascadeProp)
                             {
                                 if (cascadeProp != this)
                                 {
                                     if (cascadeProp.ChildCascadeProp.IsEmptyAndGreaterThanZero())
                                     {
                                         foreach (var l in cascadeProp.ChildCascadeProp)
                                         {
                                             l.IsEnabled = !IsChecked;
                                             l.IsChecked = false;
                                         }
                                     }
                                     cascadeProp.IsEnabled = !IsChecked;
                                     cascadeProp.IsChecked = false;
                                 }
                             }
                         }

                     }

                 }
             }
         }

         public bool IsEnabled
         {
             get { return _isEnabled; }
             set
             {
                 if (_isEnabled != value)
                 {
                     _isEnabled = value;
                     OnPropertyChanged("IsEnabled");
                 }
             }
         }

         public bool IsAll()
         {
             // Exact, case-sensitive match; "All" or "all" does not count.
             return this.PropValueName == "ALL";
         }

         public override string ToString()
         {
             return GetPathName(this);
         }

         public string GetPathName(LazadaCascadeProp cascadeProp)
         {
             if (cascadeProp == null) return null;
             if (cascadeProp.ParentCascadeProp == null) return cascadeProp.PropValueName;
             // Root "Color" with child "Red" yields "Color>Red"; ToString returns this.
             return $"{GetPathName(cascadeProp.ParentCascadeProp)}>{cascadeProp.PropValueName}";
         }

         /// <summary>
         /// Set by the ChildCascadeProp setter when children are assigned, and read by path
         /// building, equality, hashing and the "ALL" logic.
         /// </summary>
         public LazadaCascadeProp ParentCascadeProp { get; set; }

         [JsonIgnore]
         public LazadaCascadeProp[] ChildCascadeProp
         {
             get { return _childCascadeProp; }
             set
             {
                 if (_childCascadeProp != value)
                 {
                     _childCascadeProp = value;
                     OnPropertyChanged("ChildCascadeProp");
                     // Null clears the children and skips the loop.
                     if (ChildCascadeProp == null) return;
                     foreach (LazadaCascadeProp cascadeProp in ChildCascadeProp)
                     {
                         // Each assigned child gets this node as its parent; while this node is
                         // disabled, new children are also disabled and unchecked.
                         cascadeProp.ParentCascadeProp = this;
                         if (!IsEnabled)
                         {
                             cascadeProp.IsEnabled = false;
                             cascadeProp.IsChecked = false;
                         }
                     }
                 }
             }
         }

         public bool Leaf
         {
             get { return _leaf; }
             set
             {
                 if (_leaf != value)
                 {
                     _leaf = value;
                     OnPropertyChanged("Leaf");
                 }
             }
         }

         /// <summary>
         /// Nodes start enabled, and the ChildCascadeProp setter copies only a disabled state down
         /// to children.
         /// </summary>
         private bool _isEnabled = true;
     }
 }
