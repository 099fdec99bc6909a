/*
 * A plain Image with no added members; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace VeldeZo.Models
{
    public class FullScreenImage : Image
    {
    }
}
