/// <summary>
/// Screen wait process.
/// </summary>
public class WaitingScreen : UIScreen
{
}
