namespace TalmeTro.PlayerIo
{
    /// <summary>
    /// A backend job that runs beside the others.
    /// </summary>
    public interface ZIPlayerIoJobParallel : ZIPlayerIoJob
    {
    }
}
