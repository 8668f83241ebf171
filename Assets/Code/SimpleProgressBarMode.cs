/// <summary>
/// Fill styles for a progress bar: by width or radial.
/// </summary>
public enum SimpleProgressBarMode
{
    WIDTH,
    RADIAL
}
