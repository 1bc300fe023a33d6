// Stand-in for TagMatch (TagFrenzy multi-tag plug-in): how several tags are matched. In the global
// namespace because src/DialogController.cs names it without a using.
public enum TagMatch
{
    Or,
    And,
}
