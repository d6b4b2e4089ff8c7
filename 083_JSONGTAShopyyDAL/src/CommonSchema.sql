create table if not exists ShopyyCategoryType (CategoryId bigint, ParentId bigint, Identifier text, CatetoryName text, CatetoryCnName text, Listorder bigint, Title text, Keywords text, Descript text);
create table if not exists CommonSkuProperty (PropertyId integer primary key autoincrement, PropertyName text, IsSystem boolean);
create table if not exists CommonSkuPropertyValue (PropertyId integer, PropertyValue text, IsSelect boolean);
