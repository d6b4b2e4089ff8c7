namespace JSON.GTA.WatermarkTemplate
{
    /// <summary>
    /// One product of a timed watermark task, with how adding and removing its watermark went.
    /// </summary>
    public class WatermarkTaskDetail
    {
        public int Id { get; set; }

        public long ProductId { get; set; }

        public string Title { get; set; }

        public string Image { get; set; }

        public TaskExecutionStatus ExecutionStatus { get; set; }

        public string ExecutionErrorMessage { get; set; }

        public TaskExecutionStatus ReductionStatus { get; set; }

        public string ReductionErrorMessage { get; set; }
    }
}
