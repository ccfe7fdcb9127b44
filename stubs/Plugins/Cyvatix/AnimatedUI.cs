// Working replacement for the Cyvatix library: the AnimatedUI namespace, which src only imports (none of its types is used).
namespace Cyvatix.AnimatedUI
{
}
