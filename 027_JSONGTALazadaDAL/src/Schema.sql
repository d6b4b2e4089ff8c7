create table if not exists LazadaCategoryType (CategoryId integer, ParentId integer, ShopIdentity text, CatetoryName text, CatetoryCnName text, Leaf boolean, Var boolean);
create table if not exists LazadaProduct (LocalId integer primary key autoincrement, ProductId integer, SellerSkus text, Marks text, UpdateTime text, Data text);
