/// <summary>
/// Enumerations for map alignment, load and query status, provider choice, marker and drawing
/// modes. Every member takes its ordinal from zero in declared order, except custom, which is fixed
/// at 999.
/// </summary>
public enum OnlineMapsAlign
{
    /// <summary>
    /// The nine anchors read row by row, top to bottom and then left to right, so Center is 4 and
    /// BottomRight is 8.
    /// </summary>
    TopLeft,
    Top,
    TopRight,
    Left,
    Center,
    Right,
    BottomLeft,
    Bottom,
    BottomRight
}

public enum OnlineMapsBufferStatus
{
    /// <summary>
    /// The members run 0 to 4 in declared order, so start (3) comes after complete (2).
    /// </summary>
    wait,
    working,
    complete,
    start,
    disposed
}

public enum OnlineMapsCameraAdjust
{
    maxElevationInArea,
    centerPointElevation
}

public enum OnlineMapsEvents
{
    changedPosition,
    changedZoom
}

public enum OnlineMapsLocationServiceMarkerType
{
    twoD,
    threeD
}

public enum OnlineMapsMarker2DMode
{
    flat,
    billboard
}

public enum OnlineMapsPositionRangeType
{
    center,
    border
}

public enum OnlineMapsProjectionEnum
{
    sphericalMercator,
    wgs84Mercator
}

public enum OnlineMapsProviderEnum
{
    arcGis,
    google,
    nokia,
    mapQuest,
    virtualEarth,
    openStreetMap,
    sputnik,
    aMap,
    /// <summary>
    /// Fixed at 999, well apart from the listed providers, which are numbered 0 to 7.
    /// </summary>
    custom = 999
}

public enum OnlineMapsQueryStatus
{
    downloading,
    success,
    error,
    disposed
}

public enum OnlineMapsRedrawType
{
    full,
    area,
    move,
    none
}

public enum OnlineMapsRWTConnectorMode
{
    markerOnPosition,
    centerOnPosition
}

public enum OnlineMapsRWTConnectorPositionMode
{
    transform,
    coordinates,
    scenePosition
}

public enum OnlineMapsShowMarkerTooltip
{
    onHover,
    onPress,
    always,
    none
}

public enum OnlineMapsSource
{
    Online,
    Resources,
    ResourcesAndOnline
}

public enum OnlineMapsTarget
{
    texture,
    tileset
}

public enum OnlineMapsTileStatus
{
    /// <summary>
    /// The load states run 0 to 5, from none through disposed.
    /// </summary>
    none,
    loading,
    loaded,
    loadedFromCache,
    error,
    disposed
}

public enum OnlineMapsTilesetCheckMarker2DVisibility
{
    pivot,
    bounds
}

public enum OnlineMapsTilesetDrawingMode
{
    meshes,
    overlay
}

public enum OnlineMapsZoomMode
{
    target,
    center
}
