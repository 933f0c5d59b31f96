/// <summary>
/// A leaf action: it runs no child actions.
/// </summary>
public class ZGDfiActionSimple : ZGDfiAction
{
}
