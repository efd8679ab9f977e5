/// <summary>
/// Career transfer progress: None is 0 and TransferCompleteWaitting is 1.
/// </summary>
public enum EMTransferCareerSchedule
{
    None = 0,
    TransferCompleteWaitting = 1,
}
