// Working replacement for the HGL library: HGL_WindowStates, the states a window goes through.
namespace HGL
{
    public enum HGL_WindowStates { Closed, Opening, Open, Closing }
}
