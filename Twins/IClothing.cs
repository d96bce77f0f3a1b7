/// <summary>
/// Lets any implementing type report its ClothingInfo through one method.
/// </summary>
internal interface IClothing
{
    ClothingInfo GetClothingInfo();
}
