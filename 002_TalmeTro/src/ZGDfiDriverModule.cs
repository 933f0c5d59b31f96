/// <summary>
/// Base for behaviours attached to a driver. Begin and End set the begun flag and call the DoBegin
/// and DoEnd hooks, and Update forwards to DoUpdate. Subclasses acquire resources in DoBegin and
/// release them in DoEnd.
/// </summary>
internal class ZGDfiDriverModule
{
    private ZGDfiDriver _driver;
    private bool _isBegun;


    public ZGDfiDriverModule(ZGDfiDriver driver)
    {
        _driver = driver;
    }


    public ZGDfiDriver driver
    {
        get { return _driver; }
    }


    public void Begin()
    {
        _isBegun = true;
        DoBegin();
    }


    public void End()
    {
        _isBegun = false;
        DoEnd();
    }


    public virtual void Update()
    {
        DoUpdate();
    }


    protected virtual void DoBegin()
    { }


    protected virtual void DoEnd()
    { }


    protected virtual void DoUpdate()
    { }
}
