// Replacement of the RoundedRawImage plug-in: a RawImage drawn with rounded corners (drawing is not done here).
using UnityEngine.UI;

public class RoundedRawImage : RawImage
{
}
