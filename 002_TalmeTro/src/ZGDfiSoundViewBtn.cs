/// <summary>
/// Button type with Sound and Music values, switched on by ZGDfiSoundView.
/// </summary>
internal class ZGDfiSoundViewBtn : ZGDfiButtonT<ZGDfiSoundViewBtn.BtnType> {
    public enum BtnType {
        Sound, Music
    }
}
