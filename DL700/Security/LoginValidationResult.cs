/*
 * Outcome of a login check: Valid is 0, and each other member names a reason the login was
 * refused.
 */
namespace LORRIRIA.Security
{
    internal enum LoginValidationResult { Valid, InvalidUsername, InvalidPassword, Deactivated }
}
