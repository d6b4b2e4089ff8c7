/*
 * Plain property bag: only Totalivquantity is an int, while Totalivavailablequantity and
 * Toatlivwaitquantity are strings, so arithmetic on them needs parsing first.
 */
namespace JSON.GTA.Logistics.VALNERIA
{
    class ChannelDetails
    {
        public string Cmid { get; set; }
        public string Imid { get; set; }
        public int Totalivquantity { get; set; }
        public string Imcode { get; set; }
        public string Imbarcode { get; set; }
        public string Imname { get; set; }
        public string Totalivavailablequantity { get; set; }
        public string Toatlivwaitquantity { get; set; }
    }
}
