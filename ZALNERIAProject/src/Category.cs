/*
 * Four-valued material category, stored in BaseMaterial.category.
 */
namespace ZALNERIA.Project
{
    public enum Category
    {
        A, B, C, D
    }
}
