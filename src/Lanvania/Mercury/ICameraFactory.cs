/*
 * A factory whose single Create call takes nothing and returns nothing.
 */
namespace Lanvania.Mercury
{
    public interface ICameraFactory
    {
        void Create();
    }
}
