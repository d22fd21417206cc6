/*
 * Editor-created asset holding one mail's to, from, subject and body text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MailObject", menuName = "ScriptableObjects/Mail", order = 0)]
public class MailObject : ScriptableObject
{
    [Header("General")]
    public string toText;
    public string fromText;
    public string subjectText;
    public string bodyText;
}
