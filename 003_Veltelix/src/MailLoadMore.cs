using static Language;
using UnityEngine;
    
public class MailLoadMore : LoadMoreControl
{
    /// <summary>
    /// Gives the base control Mail_Dialog's ShowFullList and LoadingMessages, with null as third
    /// argument.
    /// </summary>
    public MailLoadMore() : base(Mail_Dialog.ShowFullList, Mail_Dialog.LoadingMessages, null)
    {
    }
}
