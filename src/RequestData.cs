/// <summary>
/// One app request: its id, and the data it carries.
/// </summary>
public class RequestData
{
    public string RequestID;
    public string AskingFor;
}
