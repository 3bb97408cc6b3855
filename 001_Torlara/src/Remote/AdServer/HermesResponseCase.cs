/*
 * Outcomes of an ad server request: success, failure, timeout, no inventory.
 */
namespace Torlara.Remote.AdServer
{
    internal enum HermesResponseCase { Success, Fail, Timeout, NoInventory }
}
