/// <summary>
/// Three resize modes with explicit values 0 to 2, so each mode's integer value stays fixed.
/// </summary>
enum resize_type
{
    RESIZE_FULLSIZE=0,
    RESIZE_STANDARD=1,
    RESIZE_USER=2
};
