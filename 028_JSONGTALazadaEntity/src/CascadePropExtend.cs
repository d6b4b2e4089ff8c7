/*
 * Builds a comma-separated "PropId:PropValueId" chain from the root down to a node by recursing
 * through parents.
 */
namespace JSON.GTA.Lazada.Entity
 {
     public static class CascadePropExtend
     {
         public static string GetPath(this LazadaCascadeProp cascadeProp)
         {

             if (cascadeProp == null) return null;
             if (cascadeProp.ParentCascadeProp == null) return $"{cascadeProp.PropId}:{cascadeProp.PropValueId}";
             // Root 1:10 with child 2:20 yields "1:10,2:20".
             return $"{GetPath(cascadeProp.ParentCascadeProp)},{cascadeProp.PropId}:{cascadeProp.PropValueId}";
         }
     }
 }
