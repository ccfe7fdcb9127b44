/// <summary>
/// Данные по стрелки обучения.
/// </summary>
public class DataTutorialArrow
{
    /// <summary>
    /// Имя объекта.
    /// </summary>
    public string NameObject = null;

    /// <summary>
    /// Смещение от центра объекта.
    /// </summary>
    public float OffsetArrow = 0;

    /// <summary>
    /// Сторона, на которой будет стоять стрелка.
    /// </summary>
    public SidesTutorialArrow SideArrow;

    #region Конструкторы

    /// <summary>
    /// Имя объекта.
    /// </summary>
    public DataTutorialArrow(string nameObject)
    {
        NameObject = nameObject;
    }

    /// <summary>
    /// Имя объекта, смещение от центра объекта.
    /// </summary>
    public DataTutorialArrow(string nameObject, float offsetArrow)
    {
        NameObject = nameObject;
        OffsetArrow = offsetArrow;
    }

    /// <summary>
    /// Имя икомки и сторона, на которой она будет расположена
    /// </summary>
    public DataTutorialArrow(string nameObject, SidesTutorialArrow sideArrow)
    {
        NameObject = nameObject;
        SideArrow = sideArrow;
    }

    /// <summary>
    /// Имя объекта, смещение от центра объекта, сторона стрелки.
    /// </summary>
    public DataTutorialArrow(string nameObject, float offsetArrow, SidesTutorialArrow sideArrow)
    {
        NameObject = nameObject;
        OffsetArrow = offsetArrow;
        SideArrow = sideArrow;
    }
    #endregion
}
