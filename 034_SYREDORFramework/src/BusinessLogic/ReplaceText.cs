namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Обработчик события замены текста с дереве
    /// </summary>
    public delegate void ReplaceTextHandler(System.Windows.Forms.TreeNode node, string newText);
}
