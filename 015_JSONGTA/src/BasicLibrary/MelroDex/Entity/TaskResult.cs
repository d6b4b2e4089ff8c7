/*
 * Pairs an idx with a status string and a result string for one item.
 */
namespace JSON.GTA.BasicLibrary.MelroDex.Entity
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.BasicLibrary;

    public class TaskResult
    {
        public int idx { get; set; }

        public string status { get; set; }

        public string result { get; set; }
    }
}
