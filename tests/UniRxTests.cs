using UniRx;
using Utility;
using Xunit;

public class UniRxTests
{
    [Fact]
    public void BinarySearchOverAReactiveCollectionFindsTheItemOrTheComplementOfItsInsertPoint()
    {
        var sorted = new ReactiveCollection<int> { 1, 3, 5, 7 };
        Assert.Equal(2, sorted.BinarySearch(5));
        Assert.Equal(~2, sorted.BinarySearch(4));
        Assert.Equal(~4, sorted.BinarySearch(9));
    }
}
