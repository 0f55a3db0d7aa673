/*
 * Lists the six elements; the global using exposes Sonny to every file.
 */
global using Sonny;

namespace Sonny
{
    public enum Element { Physical, Fire, Frost, Lightning, Nature, Shadow }
}
