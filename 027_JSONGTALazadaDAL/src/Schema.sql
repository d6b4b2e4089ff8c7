create table if not exists LazadaCategoryType (CategoryId integer, ParentId integer, ShopIdentity text, CatetoryName text, CatetoryCnName text, Leaf boolean, Var boolean);
create table if not exists LazadaProduct (LocalId integer primary key autoincrement, ProductId integer, SellerSkus text, Marks text, UpdateTime text, Data text);
create table if not exists LazadaAttributeMapping (ShopIdentity text, ProductCategoryId integer, SourceAttrName text, SourceAttrValue text, TargetAttrName text, TargetAttrValue text, primary key (ShopIdentity, ProductCategoryId, SourceAttrName, SourceAttrValue));
create table if not exists LazadaSkuAttributeMapping (ShopIdentity text, ProductCategoryId integer, TargetAttrName text, SourceAttrNames text, SourceAttrValue text, TargetAttrValue text);
