namespace TalmeTro.PlayerIo
{
    /// <summary>
    /// A backend job that waits its turn in the rival queue.
    /// </summary>
    public interface ZIPlayerIoQuRival : ZIPlayerIoJob
    {
    }
}
