namespace Telrolin.Plugins.IAP
{
    /// <summary>
    /// A store product as the menus see it.
    /// </summary>
    public class ProductInfo
    {
        public string Id;
    }
}
