-- Database velnetra: the friendly links that FriendlyLinks.aspx stores
CREATE TABLE Links (
    nicelink nvarchar(200) NOT NULL,
    link nvarchar(max) NOT NULL
);
