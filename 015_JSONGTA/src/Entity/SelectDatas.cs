namespace JSON.GTA.Entity
{
    /// <summary>
    /// 选中数据
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    public class SelectDatas<T> : SelectEnabled
    {
        /// <summary>
        /// 数据
        /// </summary>
        private T _data;

        /// <summary>
        /// 数据
        /// </summary>
        public T Data
        {
            get => _data;
            set
            {
                // Unlike the other setters, Data raises PropertyChanged on every assignment,
                // including when the same value is assigned again.
                _data = value;
                OnPropertyChanged("Data");
            }
        }

        /// <summary>
        /// 文本
        /// </summary>
        public override string ToString()
        {
            // Throws when Data is null or, for reference types, unset. The display text is
            // whatever the ToString of the data type returns.
            return Data.ToString();
        }
    }
}
