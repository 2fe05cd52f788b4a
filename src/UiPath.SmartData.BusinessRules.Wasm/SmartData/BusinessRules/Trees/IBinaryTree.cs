/*
 * A node whose Left and Right share its own type, holding a U value.
 */
namespace UiPath.SmartData.BusinessRules.Trees;

public interface IBinaryTree<T, U> where T : IBinaryTree<T, U>
{
    T Left { get; }

    T Right { get; }

    U Value { get; }
}
