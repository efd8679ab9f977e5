namespace Client
{
    /// <summary>
    /// The share kind a mail carries (MailData.ShareType); 1 is the share-gift invite.
    /// </summary>
    public enum ShareType
    {
        ST_None = 0,
        ST_Invite = 1,
    }
}
