-- The stored procedures that DatabaseComponents calls, named and with parameters as the C#
-- sends them. A parameter shares its name with a column, so every column is named through its
-- table's alias.
DELIMITER //

-- Catalog: reading

CREATE PROCEDURE GetCategories()
BEGIN
  SELECT c.CategoryID, c.CategoryName, c.Description FROM Category c ORDER BY c.CategoryID;
END //

CREATE PROCEDURE GetManufacturers()
BEGIN
  SELECT m.ManufacturerID, m.ManufacturerName, m.Description FROM Manufacturer m ORDER BY m.ManufacturerID;
END //

CREATE PROCEDURE CatalogGetCategoryDetails(IN CategoryID INT)
BEGIN
  SELECT c.CategoryName, c.Description FROM Category c WHERE c.CategoryID = CategoryID;
END //

CREATE PROCEDURE CatalogGetManufacturerDetails(IN ManufacturerID INT)
BEGIN
  SELECT m.ManufacturerName, m.Description FROM Manufacturer m WHERE m.ManufacturerID = ManufacturerID;
END //

-- The paged lists: pages start at 1, HowManyProducts is the count of all pages' products and
-- descriptions are cut to DescriptionLength characters.
CREATE PROCEDURE CatalogGetProductsInCategoryTest(IN CategoryID INT, IN DescriptionLength INT,
  IN PageNumber INT, IN ProductsPerPage INT, OUT HowManyProducts INT)
BEGIN
  DECLARE Skip INT DEFAULT (PageNumber - 1) * ProductsPerPage;
  SELECT COUNT(*) INTO HowManyProducts FROM Product p WHERE p.CategoryID = CategoryID;
  SELECT p.ProductID, p.ProductName, LEFT(p.Description, DescriptionLength) AS Description,
    p.UnitPrice, p.Thumbnail, p.Image
  FROM Product p WHERE p.CategoryID = CategoryID ORDER BY p.ProductID LIMIT Skip, ProductsPerPage;
END //

CREATE PROCEDURE CatalogGetProductsPerManufacturerTest(IN ManufacturerID INT, IN DescriptionLength INT,
  IN PageNumber INT, IN ProductsPerPage INT, OUT HowManyProducts INT)
BEGIN
  DECLARE Skip INT DEFAULT (PageNumber - 1) * ProductsPerPage;
  SELECT COUNT(*) INTO HowManyProducts FROM Product p WHERE p.ManufacturerID = ManufacturerID;
  SELECT p.ProductID, p.ProductName, LEFT(p.Description, DescriptionLength) AS Description,
    p.UnitPrice, p.Thumbnail, p.Image
  FROM Product p WHERE p.ManufacturerID = ManufacturerID ORDER BY p.ProductID LIMIT Skip, ProductsPerPage;
END //

CREATE PROCEDURE CatalogGetProductsInFrontPageTest(IN DescriptionLength INT,
  IN PageNumber INT, IN ProductsPerPage INT, OUT HowManyProducts INT)
BEGIN
  DECLARE Skip INT DEFAULT (PageNumber - 1) * ProductsPerPage;
  SELECT COUNT(*) INTO HowManyProducts FROM Product p WHERE p.FrontPage;
  SELECT p.ProductID, p.ProductName, LEFT(p.Description, DescriptionLength) AS Description,
    p.UnitPrice, p.Thumbnail, p.Image
  FROM Product p WHERE p.FrontPage ORDER BY p.ProductID LIMIT Skip, ProductsPerPage;
END //

CREATE PROCEDURE CatalogGetProductDetails(IN ProductID INT)
BEGIN
  SELECT p.ProductName, p.Description, p.Thumbnail, p.Image, p.UnitPrice, p.UnitsInStock, p.Processor,
    p.RAM, p.HDD, p.Screen, p.GraphicCard, p.OpticalDrive, p.Wireless, p.Sound, p.Gates, p.OS,
    p.BatteryLength, p.Weight, p.Quarantee, p.FrontPage
  FROM Product p WHERE p.ProductID = ProductID;
END //

-- How many of the words sent are found in a product's name or description.
CREATE FUNCTION SearchHits(Txt TEXT, Word1 VARCHAR(100), Word2 VARCHAR(100), Word3 VARCHAR(100),
  Word4 VARCHAR(100), Word5 VARCHAR(100)) RETURNS INT DETERMINISTIC
BEGIN
  RETURN IFNULL(INSTR(Txt, Word1) > 0, 0) + IFNULL(INSTR(Txt, Word2) > 0, 0) + IFNULL(INSTR(Txt, Word3) > 0, 0)
    + IFNULL(INSTR(Txt, Word4) > 0, 0) + IFNULL(INSTR(Txt, Word5) > 0, 0);
END //

-- Words come as far as the caller found them, the rest stay NULL; with AllWords every word
-- must be found, else any one. No word finds nothing.
CREATE PROCEDURE SearchCatalog(IN DescriptionLength INT, IN AllWords BOOLEAN, IN PageNumber INT,
  IN ProductsPerPage INT, OUT HowManyResults INT, IN Word1 VARCHAR(100), IN Word2 VARCHAR(100),
  IN Word3 VARCHAR(100), IN Word4 VARCHAR(100), IN Word5 VARCHAR(100))
BEGIN
  DECLARE Skip INT DEFAULT (PageNumber - 1) * ProductsPerPage;
  DECLARE Words INT DEFAULT (Word1 IS NOT NULL) + (Word2 IS NOT NULL) + (Word3 IS NOT NULL)
    + (Word4 IS NOT NULL) + (Word5 IS NOT NULL);
  DECLARE Needed INT DEFAULT IF(AllWords, Words, 1);
  SELECT COUNT(*) INTO HowManyResults FROM Product p
  WHERE Words > 0 AND SearchHits(CONCAT(p.ProductName, ' ', p.Description), Word1, Word2, Word3, Word4, Word5) >= Needed;
  SELECT p.ProductID, p.ProductName, LEFT(p.Description, DescriptionLength) AS Description,
    p.UnitPrice, p.Thumbnail, p.Image
  FROM Product p
  WHERE Words > 0 AND SearchHits(CONCAT(p.ProductName, ' ', p.Description), Word1, Word2, Word3, Word4, Word5) >= Needed
  ORDER BY p.ProductID LIMIT Skip, ProductsPerPage;
END //

-- Catalog: administration. A category or manufacturer that still has products is kept by its
-- foreign key, so deleting it fails.

CREATE PROCEDURE CatalogAddCategory(IN CategoryName VARCHAR(50), IN Description VARCHAR(1000))
BEGIN
  INSERT INTO Category (CategoryName, Description) VALUES (CategoryName, Description);
END //

CREATE PROCEDURE CatalogUpdateCategory(IN CategoryID INT, IN CategoryName VARCHAR(50), IN Description VARCHAR(1000))
BEGIN
  UPDATE Category c SET c.CategoryName = CategoryName, c.Description = Description WHERE c.CategoryID = CategoryID;
END //

CREATE PROCEDURE CatalogDeleteCategory(IN CategoryID INT)
BEGIN
  DELETE c FROM Category c WHERE c.CategoryID = CategoryID;
END //

CREATE PROCEDURE CatalogAddManufacturer(IN ManufacturerName VARCHAR(50), IN Description VARCHAR(1000))
BEGIN
  INSERT INTO Manufacturer (ManufacturerName, Description) VALUES (ManufacturerName, Description);
END //

CREATE PROCEDURE CatalogUpdateManufacturer(IN ManufacturerID INT, IN ManufacturerName VARCHAR(50), IN Description VARCHAR(1000))
BEGIN
  UPDATE Manufacturer m SET m.ManufacturerName = ManufacturerName, m.Description = Description
  WHERE m.ManufacturerID = ManufacturerID;
END //

CREATE PROCEDURE CatalogDeleteManufacturer(IN ManufacturerID INT)
BEGIN
  DELETE m FROM Manufacturer m WHERE m.ManufacturerID = ManufacturerID;
END //

CREATE PROCEDURE AdminGetProductsInCategory(IN CategoryID INT)
BEGIN
  SELECT p.* FROM Product p WHERE p.CategoryID = CategoryID ORDER BY p.ProductID;
END //

CREATE PROCEDURE AdminGetProductsPerManufacturer(IN ManufacturerID INT)
BEGIN
  SELECT p.* FROM Product p WHERE p.ManufacturerID = ManufacturerID ORDER BY p.ProductID;
END //

CREATE PROCEDURE CatalogCreateProduct(IN ManufacturerID INT, IN CategoryID INT, IN ProductName VARCHAR(100),
  IN Description TEXT, IN Thumbnail VARCHAR(50), IN Image VARCHAR(50), IN UnitPrice DECIMAL(10,2),
  IN UnitsInStock INT, IN Processor VARCHAR(200), IN RAM VARCHAR(50), IN HDD VARCHAR(50), IN Screen VARCHAR(50),
  IN GraphicCard VARCHAR(300), IN OpticalDrive VARCHAR(100), IN Wireless VARCHAR(100), IN Sound VARCHAR(100),
  IN Gates VARCHAR(100), IN OS VARCHAR(100), IN BatteryLength INT, IN Weight DOUBLE, IN Quarantee INT,
  IN FrontPage BOOLEAN)
BEGIN
  INSERT INTO Product (ManufacturerID, CategoryID, ProductName, Description, Thumbnail, Image, UnitPrice,
    UnitsInStock, Processor, RAM, HDD, Screen, GraphicCard, OpticalDrive, Wireless, Sound, Gates, OS,
    BatteryLength, Weight, Quarantee, FrontPage)
  VALUES (ManufacturerID, CategoryID, ProductName, Description, Thumbnail, Image, UnitPrice,
    UnitsInStock, Processor, RAM, HDD, Screen, GraphicCard, OpticalDrive, Wireless, Sound, Gates, OS,
    BatteryLength, Weight, Quarantee, FrontPage);
END //

CREATE PROCEDURE CatalogUpdateProduct(IN ProductID INT, IN ManufacturerID INT, IN CategoryID INT,
  IN ProductName VARCHAR(100), IN Description TEXT, IN Thumbnail VARCHAR(50), IN Image VARCHAR(50),
  IN UnitPrice DECIMAL(10,2), IN UnitsInStock INT, IN Processor VARCHAR(200), IN RAM VARCHAR(50),
  IN HDD VARCHAR(50), IN Screen VARCHAR(50), IN GraphicCard VARCHAR(300), IN OpticalDrive VARCHAR(100),
  IN Wireless VARCHAR(100), IN Sound VARCHAR(100), IN Gates VARCHAR(100), IN OS VARCHAR(100),
  IN BatteryLength INT, IN Weight DOUBLE, IN Quarantee INT, IN FrontPage BOOLEAN)
BEGIN
  UPDATE Product p SET p.ManufacturerID = ManufacturerID, p.CategoryID = CategoryID,
    p.ProductName = ProductName, p.Description = Description, p.Thumbnail = Thumbnail, p.Image = Image,
    p.UnitPrice = UnitPrice, p.UnitsInStock = UnitsInStock, p.Processor = Processor, p.RAM = RAM,
    p.HDD = HDD, p.Screen = Screen, p.GraphicCard = GraphicCard, p.OpticalDrive = OpticalDrive,
    p.Wireless = Wireless, p.Sound = Sound, p.Gates = Gates, p.OS = OS, p.BatteryLength = BatteryLength,
    p.Weight = Weight, p.Quarantee = Quarantee, p.FrontPage = FrontPage
  WHERE p.ProductID = ProductID;
END //

-- A product's comments and cart rows go with it (ON DELETE CASCADE).
CREATE PROCEDURE AdminDeleteProduct(IN ProductID INT)
BEGIN
  DELETE p FROM Product p WHERE p.ProductID = ProductID;
END //

CREATE PROCEDURE AdminDeleteProductsPerCategory(IN CategoryId INT)
BEGIN
  DELETE p FROM Product p WHERE p.CategoryID = CategoryId;
END //

CREATE PROCEDURE AdminDeleteProductsPerManufacturer(IN ManufacurerID INT)
BEGIN
  DELETE p FROM Product p WHERE p.ManufacturerID = ManufacurerID;
END //

-- Comments

CREATE PROCEDURE CatalogInsertComment(IN AddedBy VARCHAR(256), IN AddedByEmail VARCHAR(256),
  IN AddedByIP VARCHAR(256), IN Body VARCHAR(1000), IN ProductID INT)
BEGIN
  INSERT INTO Comment (ProductID, AddedDate, AddedBy, AddedByEmail, AddedByIP, Body)
  VALUES (ProductID, NOW(), AddedBy, AddedByEmail, AddedByIP, Body);
END //

CREATE PROCEDURE CatalogGetCommentsPerProduct(IN ProductID INT)
BEGIN
  SELECT c.CommentID, c.ProductID, c.AddedDate, c.AddedBy, c.AddedByEmail, c.AddedByIP, c.Body
  FROM Comment c WHERE c.ProductID = ProductID ORDER BY c.AddedDate, c.CommentID;
END //

CREATE PROCEDURE CatalogGetComment(IN CommentID INT)
BEGIN
  SELECT c.CommentID, c.ProductID, c.AddedDate, c.AddedBy, c.AddedByEmail, c.AddedByIP, c.Body
  FROM Comment c WHERE c.CommentID = CommentID;
END //

CREATE PROCEDURE AdminUpdateComment(IN CommentID INT, IN Body VARCHAR(1000))
BEGIN
  UPDATE Comment c SET c.Body = Body WHERE c.CommentID = CommentID;
END //

CREATE PROCEDURE AdminDeleteComment(IN CommentID INT)
BEGIN
  DELETE c FROM Comment c WHERE c.CommentID = CommentID;
END //

-- Orders

CREATE PROCEDURE OrdersGetByRecent(IN Count SMALLINT)
BEGIN
  SELECT o.OrderID, o.DateCreated, o.DateShipped, o.Verified, o.Completed, o.Canceled, o.CustomerID, o.ContactName
  FROM Orders o ORDER BY o.DateCreated DESC LIMIT Count;
END //

-- An end date without a time takes in the whole of that day.
CREATE PROCEDURE OrdersGetByDate(IN StartDate DATETIME, IN EndDate DATETIME)
BEGIN
  SELECT o.OrderID, o.DateCreated, o.DateShipped, o.Verified, o.Completed, o.Canceled, o.CustomerID, o.ContactName
  FROM Orders o WHERE o.DateCreated >= StartDate AND (o.DateCreated <= EndDate OR DATE(o.DateCreated) = EndDate)
  ORDER BY o.DateCreated DESC;
END //

CREATE PROCEDURE OrdersGetUnverifiedUncanceled()
BEGIN
  SELECT o.OrderID, o.DateCreated, o.DateShipped, o.Verified, o.Completed, o.Canceled, o.CustomerID, o.ContactName
  FROM Orders o WHERE NOT o.Verified AND NOT o.Canceled ORDER BY o.DateCreated DESC;
END //

CREATE PROCEDURE OrdersGetVerifiedUncompleted()
BEGIN
  SELECT o.OrderID, o.DateCreated, o.DateShipped, o.Verified, o.Completed, o.Canceled, o.CustomerID, o.ContactName
  FROM Orders o WHERE o.Verified AND NOT o.Completed ORDER BY o.DateCreated DESC;
END //

CREATE PROCEDURE OrderGetInfo(IN OrderID INT)
BEGIN
  SELECT o.OrderID,
    (SELECT IFNULL(SUM(d.Quantity * d.UnitCost), 0) FROM OrderDetail d WHERE d.OrderID = o.OrderID) AS TotalAmount,
    o.DateCreated, o.DateShipped, o.Verified, o.Completed, o.Canceled, o.Comments, o.CustomerID, o.ContactName,
    o.ShipPingAddress, o.City, o.State, o.PostalCode, o.Country, o.Phone, o.CustomerEmail
  FROM Orders o WHERE o.OrderID = OrderID;
END //

CREATE PROCEDURE OrderGetDetails(IN OrderID INT)
BEGIN
  SELECT d.OrderID, d.ProductID, d.ProductName, d.Quantity, d.UnitCost, d.Quantity * d.UnitCost AS Subtotal
  FROM OrderDetail d WHERE d.OrderID = OrderID ORDER BY d.ProductID;
END //

CREATE PROCEDURE OrderSetVerified(IN OrderID INT)
BEGIN
  UPDATE Orders o SET o.Verified = TRUE WHERE o.OrderID = OrderID;
END //

CREATE PROCEDURE OrderSetCompleted(IN OrderID INT)
BEGIN
  UPDATE Orders o SET o.Completed = TRUE WHERE o.OrderID = OrderID;
END //

CREATE PROCEDURE OrderSetCanceled(IN OrderID INT)
BEGIN
  UPDATE Orders o SET o.Canceled = TRUE WHERE o.OrderID = OrderID;
END //

-- DateShipped is NULL when the caller leaves it out.
CREATE PROCEDURE OrderUpdate(IN OrderID INT, IN DateCreated DATETIME, IN DateShipped DATETIME,
  IN Verified BOOLEAN, IN Completed BOOLEAN, IN Canceled BOOLEAN, IN Comments VARCHAR(200), IN CustomerID INT,
  IN ContactName VARCHAR(50), IN ShipPingAddress VARCHAR(150), IN City VARCHAR(50), IN State VARCHAR(15),
  IN PostalCode VARCHAR(10), IN Country VARCHAR(20), IN Phone VARCHAR(30), IN CustomerEmail VARCHAR(50))
BEGIN
  UPDATE Orders o SET o.DateCreated = DateCreated, o.DateShipped = DateShipped, o.Verified = Verified,
    o.Completed = Completed, o.Canceled = Canceled, o.Comments = Comments, o.CustomerID = CustomerID,
    o.ContactName = ContactName, o.ShipPingAddress = ShipPingAddress, o.City = City, o.State = State,
    o.PostalCode = PostalCode, o.Country = Country, o.Phone = Phone, o.CustomerEmail = CustomerEmail
  WHERE o.OrderID = OrderID;
END //

-- Shopping cart

CREATE PROCEDURE ShoppingCartAddItem(IN CartID CHAR(36), IN ProductID INT)
BEGIN
  INSERT INTO ShoppingCart (CartID, ProductID, Quantity, DateAdded) VALUES (CartID, ProductID, 1, NOW())
  ON DUPLICATE KEY UPDATE Quantity = Quantity + 1;
END //

-- A quantity under 1 removes the item.
CREATE PROCEDURE ShoppingCartUpdateItem(IN CartID CHAR(36), IN ProductID INT, IN Quantity INT)
BEGIN
  IF Quantity < 1 THEN
    DELETE s FROM ShoppingCart s WHERE s.CartID = CartID AND s.ProductID = ProductID;
  ELSE
    UPDATE ShoppingCart s SET s.Quantity = Quantity WHERE s.CartID = CartID AND s.ProductID = ProductID;
  END IF;
END //

CREATE PROCEDURE ShoppingCartRemoveItem(IN CartID CHAR(36), IN ProductID INT)
BEGIN
  DELETE s FROM ShoppingCart s WHERE s.CartID = CartID AND s.ProductID = ProductID;
END //

CREATE PROCEDURE ShoppingCartGetItems(IN CartID CHAR(36))
BEGIN
  SELECT p.ProductID, p.ProductName, p.UnitPrice, s.Quantity, p.UnitPrice * s.Quantity AS Subtotal
  FROM ShoppingCart s JOIN Product p ON p.ProductID = s.ProductID
  WHERE s.CartID = CartID ORDER BY s.DateAdded, p.ProductID;
END //

CREATE PROCEDURE ShoppingCartGetTotalAmount(IN CartID CHAR(36))
BEGIN
  SELECT IFNULL(SUM(p.UnitPrice * s.Quantity), 0) AS TotalAmount
  FROM ShoppingCart s JOIN Product p ON p.ProductID = s.ProductID WHERE s.CartID = CartID;
END //

DELIMITER ;
