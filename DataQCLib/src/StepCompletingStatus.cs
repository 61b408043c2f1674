namespace DataQCLib
{
    // Status of a test step as DataQC.StepResult receives it (as short)
    public enum StepCompletingStatus
    {
        SC_STOPPED,
        SC_COMPLETED
    };
}
