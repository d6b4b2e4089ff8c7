namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An AliExpress sales unit: its id and its names. As a batch-edit argument it is the unit a product gets.
    /// </summary>
    public class AliUnit : ProcessorConvert
    {
        public int Id { get; set; }

        public string CnName { get; set; }

        public string EnName { get; set; }

        /// <summary>The English plural.</summary>
        public string EnNames { get; set; }

        public override string ToString() => CnName;
    }
}
