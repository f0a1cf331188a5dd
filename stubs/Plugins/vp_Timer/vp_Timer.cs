// Replacement of the vp_Timer plug-in: its callback types.
public class vp_Timer
{
    public delegate void Callback();
    public delegate void ArgCallback(object args);
}
