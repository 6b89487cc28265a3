// Stands in for 2D Toolkit's legacy tk2dAnimatedSprite: a sprite that older scenes animate themselves.
public class tk2dAnimatedSprite : tk2dSprite
{
}
