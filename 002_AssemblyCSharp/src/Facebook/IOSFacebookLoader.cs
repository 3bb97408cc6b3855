/*
 * Supplies iOS Facebook support: an IOSFacebook component from the factory, added when none
 * exists.
 */
namespace Facebook
{
using UnityEngine;

public class IOSFacebookLoader : FB.CompiledFacebookLoader
{
    protected override IFacebook fb
    {
        get
        {
            return FBComponentFactory.GetComponent<IOSFacebook>(
                       IfNotExist.AddNew
                   );
        }
    }
}
}
