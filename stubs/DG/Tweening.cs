// Stand-in for the third-party tweening library: the scripts import the namespace and use nothing in it.
namespace DG.Tweening
{
}
