// SingleSignOnURLParser imports Lanvania.Framework.Utility without using a type of it; the namespace is declared
// here so the import resolves.
namespace Lanvania.Framework.Utility
{
}
